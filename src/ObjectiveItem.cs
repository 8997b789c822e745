/*
 * Fills one hint row: SetData keeps the mission's objective data and shows the hint at the given
 * index with the shared hint icon from GameMaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveItem : MonoBehaviour
{
    public Image hintIcon;
    public Text hintText;

    ObjectiveData    _data;

    public void SetData(ObjectiveData data, int hintIndex)
    {
        _data = data;

        Set(hintIndex);
    }

    void Set(int hintIndex)
    {
        if(_data != null)
        {
            if(hintText)
            {
                // hintIndex must lie within the hints list.
                hintText.text = _data.hints[hintIndex];
            }

            if(hintIcon)
            {
                hintIcon.sprite = GameMaster.Instance.objectiveManager.hintIcon;
            }


        }
    }
   

}

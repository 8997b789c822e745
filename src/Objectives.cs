/*
 * Shows the current mission's objective panel. On each enable it sets the main objective text and
 * icon from GameMaster's objective asset and plays a sound. It then starts a coroutine that adds
 * one hint row per hint, each after a fixed wait and with its own sound. ObjectiveCompleted swaps
 * the icon for the completed sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Objectives : MonoBehaviour
{
    public Text                 mainObjective;
    public Image                mainObjIcon;
    public ObjectiveItem        itemPrefab;

    public Transform            uiGroup;

    public float                waitBeforeNextHint;

    void OnEnable()
    {
        mainObjective.text = GameMaster.Instance.objectiveManager.objectives[Constants.currentMission].mainObjective;

        mainObjIcon.sprite = GameMaster.Instance.objectiveManager.objectiveIcon;

        GameMaster.Instance.gameplaySounds.PlayObjectiveSound();

        // Each enable starts a new run of hint rows under uiGroup.
        StartCoroutine(ShowHints());
    }

    IEnumerator ShowHints()
    {
        // The waits add up; for example, three hints with a 2 s wait appear at 2, 4 and 6 seconds
        // after enable.
        for (int i = 0; i < GameMaster.Instance.objectiveManager.objectives[Constants.currentMission].hints.Count; i++)
        {
            yield return new WaitForSeconds(waitBeforeNextHint);

            CreateItem(GameMaster.Instance.objectiveManager.objectives[Constants.currentMission], i);

            GameMaster.Instance.gameplaySounds.PlayHintSound();
        }

        yield return null;
    }

    public void CreateItem(ObjectiveData item, int hintIndex)
    {
        // Nothing is added if the asset or the prefab is missing.
        if(GameMaster.Instance.objectiveManager && itemPrefab)
        {
           ObjectiveItem    hintItem = Instantiate(itemPrefab, uiGroup);
           hintItem.SetData(item, hintIndex);
           

            // Sets the row's scale to one after it is placed under uiGroup.
            hintItem.gameObject.transform.localScale = Vector3.one;

            hintItem.gameObject.SetActive(true);
        }
    }

    public void ObjectiveCompleted()
    {
        mainObjIcon.sprite = GameMaster.Instance.objectiveManager.completedIcon;
    }
}

/*
 * Logs through the static singleton and through a second instance created with new, twice each, so
 * the two call paths can be compared in the console.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class testing2 : MonoBehaviour {

    testing_gameCnotroller ref_testing_gameCnotroller = new testing_gameCnotroller();
    void Start()
    {
        testing_gameCnotroller.instance.printThis("Call by instance");
        ref_testing_gameCnotroller.printThis("call by new instance");


        testing_gameCnotroller.instance.printThis("Call by instance again");
        ref_testing_gameCnotroller.printThis("call by new instance agian");
    }
    void Update()
    {

    }
}

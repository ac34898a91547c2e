/*
 * Keeps only the current exercise's software objects active, with the exercise taken from the
 * shared Variables singleton, and gives callers that exercise's handler and information. Because
 * of ExecuteInEditMode, this switching also runs in the editor. The three arrays are parallel and
 * indexed by the exercise value cast to int. The handler array sets the loop length, and the other
 * two arrays may be shorter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LorreNix.QLM;

[ExecuteInEditMode]
public class ApplicationSwitchManager : MonoBehaviour {

    private int currentExercice;
    private SoftwareInformations currentSoftwareInformations;

    public Text UDIText;

    public CommunicationManagerHandler[] communicationManagerHandlers;
    public QLMLicenseManager[] qLMLicenseManagers;
    public SoftwareInformations[] softwareInformations;

	void Update () {
        // Cached here so RefreshInput, RefreshOutput and GetSoftwareInformations use the index set
        // by the latest Update.
        currentExercice = (int)Variables.Instance.CurrentExercise;
        //We loop through all the softwares
        for (int i = 0; i < communicationManagerHandlers.Length; i++) {
       
            //We deactivate all softwares which need activation besides the one that is selected
            communicationManagerHandlers[i].gameObject.SetActive(i == currentExercice);
            if (qLMLicenseManagers.Length > i) {
                qLMLicenseManagers[i].gameObject.SetActive(i == currentExercice);
            }
            if (softwareInformations.Length > i) {
                softwareInformations[i].gameObject.SetActive(i == currentExercice);
            }
            
        }

        // Only the Menu scene shows the label, which is the product id, " - v", then the software
        // version.
        if (SceneManager.GetActiveScene().name == "Menu") {
            currentSoftwareInformations = softwareInformations[currentExercice];
            UDIText.text = currentSoftwareInformations.productID + " - v" + currentSoftwareInformations.softwareVersion;
        }      
	}

    public void RefreshInput() {             
        communicationManagerHandlers[currentExercice].RefreshInputFile();
        Debug.Log("Input file refreshed" + currentExercice);
    }

    public void RefreshOutput() {
        communicationManagerHandlers[currentExercice].RefreshOutputFile();
        Debug.Log("Output file refreshed : "+ currentExercice);
    }

    internal SoftwareInformations GetSoftwareInformations()
    {
        return softwareInformations[currentExercice];
    }
}

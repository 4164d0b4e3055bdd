/*
 * Hands this PIN dialog's OK and Cancel buttons, text field and GameObject to newTwitter.I, makes
 * newTwitter.I the target script of both buttons, then hides the dialog.
 */
using UnityEngine;

public class TwitterPin : MonoBehaviour
{
    public UIButton OK;
    public UIButton Cancel;
    public UITextField pin;   

    void Start()
    {
        // newTwitter.I must already be assigned when this Start runs.
        RegisterControl();
        gameObject.SetActive(false);
    }

    private void RegisterControl()
    {
        newTwitter.I.confirmationBox = gameObject;
        newTwitter.I.OK = OK;
        newTwitter.I.Cancel = Cancel;
        newTwitter.I.textField = pin;

        OK.scriptWithMethodToInvoke = newTwitter.I;
        Cancel.scriptWithMethodToInvoke = newTwitter.I;
    }

    
}

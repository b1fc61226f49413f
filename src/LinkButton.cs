/*
 * Opens a fixed external web page when a button calls goToUrl.
 */
using UnityEngine;

public class LinkButton : MonoBehaviour {

    public void goToUrl()
    {
        Application.OpenURL("http://www.facebook.com/daltaRen/");
    }
}

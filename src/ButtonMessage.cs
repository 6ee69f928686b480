/*
 * Forwards a click to the target object by sending it the named message.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string message;

    void OnClick()
    {
        target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}

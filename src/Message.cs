/*
 * Puts a string into its first child's Text and reports its own sibling index to the play scene's
 * UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    private Text tex;

    private void Awake()
    {
        tex = transform.GetChild(0).GetComponent<Text>();
    }

    public void GetMessage(string mes)
    {
        tex.text = mes;
    }

    public void JudgeDisabled()
    {
        UIManager_PlayScene.current.Judge_message(this.transform.GetSiblingIndex());
    }
}

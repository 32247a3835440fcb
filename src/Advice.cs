/*
 * Passes the Print_advice call on to UIManager_MainScene's shared current instance.
 */
using UnityEngine;

public class Advice : MonoBehaviour
{
    public void Print_advice()
    {
        UIManager_MainScene.current.Print_advice();
    }
}

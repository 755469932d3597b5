/*
 * Plain holder for top-bar references; not a MonoBehaviour component.
 */
using UnityEngine;

public class GameUIScropView
{
    public GameObject loginFB;

    public GameObject homeBtn;

    public GameObject topLevel;

    public JumpText balanceTxt;

    public void OpenMall()
    {
    }
}

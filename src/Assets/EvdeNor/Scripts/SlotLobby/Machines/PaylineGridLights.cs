/*
 * Holds the child SymbolRotateLight components of a grid and starts, stops, shows or hides one of
 * them by column and row; Start must run before any other call.
 */
using UnityEngine;

public class PaylineGridLights : MonoBehaviour
{
    public int xCount = 5;
    public int yCount = 3;

    SymbolRotateLight[] lights;

    void Start()
    {
        lights = new SymbolRotateLight[xCount * yCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            lights[i] = transform.GetChild(i).GetComponent<SymbolRotateLight>();
        }
    }

    public void Clear()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lights[i].StopAnima();
        }
    }

    public void StartLight(int x,int y)
    {
        // Children are stored column by column: with yCount 3, the cell at x 2, y 1 is index 7.
        lights[x * yCount + y].StartAnima();
    }

    public void StopLight(int x,int y)
    {
        lights[x * yCount + y].StopAnima();
    }

    public void ShowLight(int x,int y)
    {
        lights[x * yCount + y].ShowImg(true);
    }

    public void HideLight(int x,int y)
    {
        lights[x * yCount + y].ShowImg(false);
    }
}

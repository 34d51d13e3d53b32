/*
 * Plays a sprite-sheet animation on this object's renderer by stepping the texture offset one cell
 * every speed seconds, row by row. After the last row it either destroys the object or restarts
 * from the first row. An instance named Exp_5(Clone) also spawns Exp_1 at the pos_x, pos_y shared
 * by all instances and sends gold to the main camera's AddGold.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
    private int x;
    private int y;
    private float nextFire;
    public bool end;
    public bool top;
    public int order;
    public float speed = 0.0001f;
    public int x_Max;
    public int y_Max;

    public static float pos_x;
    public static float pos_y;
    public static int gold;

    void Start () {
        // Cells are 1/(x_Max-1) wide because only columns 0 to x_Max-2 are ever shown. With x_Max
        // 5 and y_Max 4, each cell is 0.25 by 0.25.
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(1.0f/(x_Max-1), 1.0f/y_Max);
        if (top == true)
        {
            GetComponent<Renderer>().sortingOrder = order;
        }
    }
	void Update () {
        if (Time.time > nextFire)
        {
            if (y < y_Max)
            {
                if (x < x_Max)
                {
                    GetComponent<Renderer>().material.mainTextureOffset = new Vector2(1.0f / (x_Max - 1) * x, 1.0f / y_Max * y);
                    x++;
                }
                if (x == x_Max - 1)
                {
                    y++;
                    x = 0;
                }
                nextFire = Time.time + speed;
            }
            if (x==0 && y == y_Max && Time.time > nextFire)
            {
                if (name == "Exp_5(Clone)")
                {
                    Instantiate(Resources.Load("Prefabs/Exp_1"),new Vector3(pos_x,pos_y,-1), Quaternion.identity);
                    Camera.main.SendMessage("AddGold", gold);
                }
                if (end == true)
                {
                    Destroy(gameObject);
                }
                else
                {
                    y = 0;
                }
            }
        }
    }
}

/*
 * Component holding a public lastPos vector; its Start and Update are empty.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    public Vector3 lastPos;
    void Start()
    {

    }
    void Update()
    {

    }
}

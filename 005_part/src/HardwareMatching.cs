/*
 * MonoBehaviour whose Start and Update are empty, giving it no behaviour.
 */
using UnityEngine;

public class HardwareMatching : MonoBehaviour
{
    public HardwareMatching()
    {
        
    }


    private void Start()
    {

    }

    private void Update()
    {

    }
}

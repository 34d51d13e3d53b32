/*
 * Declares an empty class with no fields or methods.
 */
using Message;
using UnityEngine;
using UnityEngine.UI;

public class SocketEnum
{
    
}

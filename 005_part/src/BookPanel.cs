/*
 * Empty panel subclass that adds nothing to PanelBase.
 */
using UnityEngine;

public class BookPanel : PanelBase
{
    public BookPanel()
    {
    }
}

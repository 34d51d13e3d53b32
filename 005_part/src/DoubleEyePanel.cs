/*
 * Declares a PanelBase subclass that adds no members of its own.
 */
using System.Xml.Serialization;
using Message;
using static global;
using System.Security.Cryptography;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

    public class DoubleEyePanel : PanelBase
    {



    }

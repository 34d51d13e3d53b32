/*
 * Describes one downloadable asset: bundle file name, asset name, download link, a type string, a
 * version and a CRC value. Each is a plain get/set property with no checks.
 */
using System;

public class AssetInfo
{
    
    private string fileName;  //资源包的名称
    private string assetName;   //资源名称
    private string url; //下载连接
    private string type; //下载连接

    /// <summary>
    /// Version and crc stay 0 until set. This class never compares or validates them.
    /// </summary>
    private int version;
    private uint crc;


    public string FileName
    {
        get
        {
            return fileName;
        }

        set
        {
            fileName = value;
        }
    }

    public string AssetName
    {
        get
        {
            return assetName;
        }

        set
        {
            assetName = value;
        }
    }

    public string Url
    {
        get
        {
            return url;
        }

        set
        {
            url = value;
        }
    }

    public string Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public int Version
    {
        get
        {
            return version;
        }

        set
        {
            version = value;
        }
    }

    public uint Crc
    {
        get
        {
            return crc;
        }

        set
        {
            crc = value;
        }
    }
}

/*
 * Holds an empty MonoBehaviour and a double serializer that writes and reads the eight
 * BitConverter bytes, reversing them when BinarySerializer.IsLittleEndian is false.
 */
using UnityEngine;
using Pritenor.Serialization;

public class AotTypes : MonoBehaviour {

	void Start () {}
	void Update () {}
}
public class TestA : PrimitiveTypeSerializer<double>
{
    public static double Read(System.IO.Stream stream)
    {
        double returnValue;

        byte[] buffer = new byte[8];
        stream.Read(buffer, 0, 8);
        if (!BinarySerializer.IsLittleEndian)
            System.Array.Reverse(buffer);
        returnValue = System.BitConverter.ToDouble(buffer, 0);

        return returnValue;
    }

    public static void Write(System.IO.Stream stream, double value)
    {
        byte[] buffer = System.BitConverter.GetBytes(value);
        // The reversal depends only on the configured flag, so on a little-endian machine a
        // big-endian setting writes the most significant byte first.
        if (!BinarySerializer.IsLittleEndian)
            System.Array.Reverse(buffer);
        stream.Write(buffer, 0, 8);
    }

    public override void Serialize(System.IO.Stream stream, double value)
    {
        Write(stream, value);
    }

    public override double Deserialize(System.IO.Stream stream)
    {
        return Read(stream);
    }
}

using System.IO;
using System;

/// <summary>
/// Base for serializers of value types; T must be a struct.
/// </summary>
public abstract class PrimitiveTypeSerializer<T>
    where T : struct
{
    public abstract void Serialize(Stream stream, T value);

    public abstract T Deserialize(Stream stream);

    protected PrimitiveTypeSerializer() { }
    /// <summary>
    /// The Type argument is accepted but not stored.
    /// </summary>
    protected PrimitiveTypeSerializer(Type supportedType) { }
}

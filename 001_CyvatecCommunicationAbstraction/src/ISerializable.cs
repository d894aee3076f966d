namespace Cyvatec.DataCore
{
    /// <summary>
    /// Card data in a serialized form; Data holds it as the serializer produced it.
    /// </summary>
    public interface ISerializable
    {
        object Data { get; }
    }
}

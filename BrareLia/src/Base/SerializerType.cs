/*
 * Lists three serialization kinds, which take the default values 0, 1 and 2.
 */
namespace BrareLia.Base
{
    using System.Xml.Serialization;

    public enum SerializerType
    {
        BINARY,
        XML,
        SOAP,
    };
}

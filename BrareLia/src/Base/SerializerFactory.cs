/*
 * Saves objects to files or memory with BinaryFormatter, SoapFormatter or XmlSerializer, reads
 * them back, and copies same-named property values from one object to another. Serialize picks the
 * format from SerializerType and writes a file; the two file-based Deserialize overloads read XML
 * using a sample object's type, or binary and SOAP data. The in-memory helpers pair up:
 * BinarySerialize or BinarySerializeTobyte produce data that BinaryDeserialize turns back into an
 * object. Most failures are logged through LogWrapper and reported as false or null instead of
 * being thrown, so callers must check the result.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using BrareLia.BizLogic;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;

namespace BrareLia.Base
{
    public class SerializerFactory
    {
        #region 序列化

        /// <summary>
        /// Returns false for a null object or when opening or writing fails, and true after a
        /// successful write.
        /// </summary>
        public static bool Serialize(object obj, string strPath, SerializerType type)
        {
            if (obj == null)
            {
                return false;
            }

            // GetDirectoryName gives an empty result for a bare file name such as "a.dat", so the
            // check avoids calling CreateDirectory with nothing and writes into the current
            // directory.
            var directoryName = Path.GetDirectoryName(strPath);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            IFormatter formatter = null;
            FileStream fs = null;
            try
            {
                try
                {
                    // FileMode.Create truncates an existing file, so a failure partway through can
                    // leave a cut-off file behind.
                    fs = new FileStream(strPath, FileMode.Create);
                    switch (type)
                    {
                        case SerializerType.BINARY:
                            formatter = new BinaryFormatter();
                            formatter.Serialize(fs, obj);
                            break;
                        case SerializerType.SOAP:
                            formatter = new SoapFormatter();
                            formatter.Serialize(fs, obj);
                            break;
                        case SerializerType.XML:
                            // The serializer is built from the runtime type, so reading the file
                            // back needs an object of that same type, as Deserialize(object,
                            // string) expects.
                            var xmlFormatter = new XmlSerializer(obj.GetType());
                            xmlFormatter.Serialize(fs, obj);
                            break;
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return false;
                }
            }
            finally
            {
                // fs stays null when the FileStream constructor throws, and the finally block runs
                // for both the false and true returns.
                if (fs != null)
                {
                    fs.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// The returned stream is positioned after the written data, so the caller must set
        /// Position to 0 before reading it, and the caller owns and disposes it.
        /// </summary>
        public static MemoryStream BinarySerialize(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            IFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            try
            {
                formatter.Serialize(stream, obj);
                return stream;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return null;
            }
        }

        public static byte[] BinarySerializeTobyte(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            IFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            try
            {
                formatter.Serialize(stream, obj);
                if(stream == null) return null;
                // GetBuffer returns the whole internal buffer, which can be longer than the bytes
                // written, with zeros after the serialized data.
                return stream.GetBuffer();
            }
            catch
            {
                // This failure is not logged; the caller only sees null.
                return null;
            }
        }

        /// <summary>
        /// Reads from the stream's current position and leaves the stream open for the caller.
        /// </summary>
        public static object BinaryDeserialize(Type type, Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            try
            {
                return formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return null;
            }
        }

        public static object BinaryDeserialize(Type type, byte[] buffer)
        {
            // A null or zero-length buffer returns null without calling the formatter.
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            MemoryStream stream = new MemoryStream(buffer);
            IFormatter formatter = new BinaryFormatter();
            try
            {
                return formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return null;
            }
        }

        #endregion

        #region 反序列化

        /// <summary>
        /// obj is used only for its runtime type; a null obj, a missing file or a type mismatch is
        /// caught, logged and returned as null.
        /// </summary>
        public static object Deserialize(object obj, string path)
        {
            try
            {
                var xmlSerializer = new XmlSerializer(obj.GetType());
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    return xmlSerializer.Deserialize(fs);
                }
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Files are opened read-only with FileShare.Read, so other readers can open the same file
        /// at the same time; XML and any other type fall through to null.
        /// </summary>
        public static object Deserialize(string path, SerializerType type)
        {
            if (type == SerializerType.BINARY)
            {
                try
                {
                    IFormatter formatter = new BinaryFormatter();
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return formatter.Deserialize(fs);
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return null;
                }
            }
            else if (type == SerializerType.SOAP)
            {
                try
                {
                    SoapFormatter formatter = new SoapFormatter();
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return formatter.Deserialize(fs);
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return null;
                }
            }
            return null;
        }

        #endregion

        #region 其他
        /// <summary>
        /// Each public property of dest takes the value of the source property with the same name,
        /// and names missing on source are skipped. A failing property, such as one without a
        /// setter or with a mismatched type, is logged and the loop moves on. A null source or dest
        /// throws before the loop starts.
        /// </summary>
        public static void Copy(object source, object dest)
        {
            Type type = source.GetType();
            Type destType = dest.GetType();
            PropertyInfo[] propInfos = destType.GetProperties();
            foreach (PropertyInfo info in propInfos)
            {
                try
                {
                    PropertyInfo pInfo = type.GetProperty(info.Name);
                    if (pInfo != null) info.SetValue(dest, pInfo.GetValue(source, null), null);
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                }
            }
        }

        #endregion
    }
}

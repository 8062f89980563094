/*
 * Reads and writes objects as XML files with XmlSerializer, and the private constructor leaves
 * only the static methods. Load opens the file read-only and returns the object, which callers
 * cast to the requested type. Save serializes using the object's runtime type. Both close the
 * stream in finally and pass any exception on to the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace NortaFen.SearchEngine.Utils
{
    public class SerializationHelper
    {
        private SerializationHelper()
        {
        }

        public static object Load(Type type,string filename)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XmlSerializer xs = new XmlSerializer(type);
                return xs.Deserialize(fs);
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                if(fs != null)
                {
                    fs.Close();
                }
            }
            
        }

        public static void Save(object obj,string filename)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create truncates an existing file before writing.
                fs = new FileStream(filename, FileMode.Create);
                XmlSerializer xs = new XmlSerializer(obj.GetType());
                xs.Serialize(fs, obj);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
    }
}

/*
 * Binary file storage through one lazily created instance. SaveFile serializes any object to a
 * path with BinaryFormatter, and LoadFile reads it back as object for the caller to cast.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace com.zalrenix.dalretro.util
{
	class DataStorage
	{
		private static DataStorage _instance;
		private DataStorage(){}

		public static DataStorage instance
		{
			get{
				
				if (_instance == null) {
					
					_instance = new DataStorage ();
				}
				
				return _instance;
			}
		}

		public void SaveFile(object _object,string filePath)
		{

			BinaryFormatter bf = new BinaryFormatter();

			// An existing file is opened and written from its start; otherwise a new file is
			// created.
			if(File.Exists(filePath))
			{
				
				using (FileStream fileStream = File.Open(filePath,FileMode.Open))
				{
					// The object graph must be marked Serializable, or Serialize throws.
					bf.Serialize(fileStream,_object);
				}
			}
			else
			{
				
				using (FileStream fileStream = File.Create(filePath))
				{
					bf.Serialize(fileStream,_object);
				}
				
				
			}
		}

		public object LoadFile(string filePath)
		{
			BinaryFormatter bFormatter = new BinaryFormatter();
			object returnValue = null;
			// A missing file gives null instead of an exception.
			if(File.Exists(filePath))
			{
				
				using (FileStream fileStream = File.Open(filePath,FileMode.Open))
				{
					returnValue = bFormatter.Deserialize(fileStream);
				}
				
				
			}

			return returnValue;
		}
	}
}

/*
 * Stores one object of type T as JSON in a file named after the type, such as Players.json for
 * Players; Get reads it back and Save writes it.
 */
using System;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

namespace AssemblyCSharp
{
	public class RepositoryService<T> : IRepositoryService<T> where T : IRepo
    {
        public RepositoryService()
        {
        }

        public T Get()
        {
			var filename = GetFilename();
            
			if (File.Exists (filename))
            {
				string jsonFile = File.ReadAllText(filename);
				var jsonItem = JsonConvert.DeserializeObject<T>(jsonFile);
				return jsonItem;
            }

            // A missing file gives default(T), which is null for class types.
            return default(T);
        }


        public void Save(T obj)
        {
			// A null object writes nothing and leaves the old file in place.
			if(obj == null)
			{
				return;
			}

			var json = JsonConvert.SerializeObject(obj);
			var filename = GetFilename();

			try
			{
				// If the write fails, the catch block restores the file from
				// Path.ChangeExtension(filename, "bak"); for example, Players.json is restored
				// from Players.bak.
				FileHelpers.BackupAndDeleteFile(filename);
				File.WriteAllText(filename, json);

			}
			catch (Exception e)
			{
				Debug.Log("error writing filename : " + filename + " , mesage" + e.Message + " json length " + json);
				// The backup taken above is put back, so the last saved data is kept.
				var backupPath = Path.ChangeExtension(filename, "bak");
				if (File.Exists(backupPath))
				{
					File.Delete(filename);
					File.Move(backupPath, filename);
				}
			}
			
        }

	
		private string GetFilename()
		{
            var type = typeof(T);


			var filename = FileHelpers.GetPath(type.Name + ".json");
			Debug.Log("JSON Filename " + filename);
			return filename;
        }
    }
}

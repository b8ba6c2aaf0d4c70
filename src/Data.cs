/*
 * Keeps the player's name, coins, chosen car, sound switch and car prices in one shared instance,
 * s. Load fills s from data.xml in the persistent data path when the type is first used, or gives
 * defaults if there is no file. Save writes s back.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Data
{
	public static Data	s = Load();
	public string		name = "Player";
	public int			selected, coins;
	public bool			sound = true;
	/// <summary>
	/// Car 0 is free; cars 1 and 2 cost 500 and 1000.
	/// </summary>
	public Car[]		cars = { new Car(), new Car { price = 500 }, new Car { price = 1000 } };

	public class Car
	{
		public int	price;
	}

	static string path => Path.Combine(Application.persistentDataPath, "data.xml");

	public static Data Load()
	{
		if (!File.Exists(path))
			return new Data();
		using (var file = File.OpenRead(path))
			return (Data)new XmlSerializer(typeof(Data)).Deserialize(file);
	}

	public static void Save()
	{
		using (var file = File.Create(path))
			new XmlSerializer(typeof(Data)).Serialize(file, s);
	}
}

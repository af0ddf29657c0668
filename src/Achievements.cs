/*
 * Builds one static registry from an IAchivmentsAsset. Init creates a new instance and copies each
 * achievement into a list and an id-keyed dictionary. It binds those flagged bindOnInitializaing,
 * then raises AchievementsEvents.OnInit. achievements is null until Init runs, and each later call
 * replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements
{
	static Achievements _achievements;

	IAchivmentsAsset achievement_asset;

	Dictionary<string, Achievement> all_achievements_dictionary = new Dictionary<string, Achievement>();
	public List<Achievement> all_achievements = new List<Achievement>();

	public static Achievements achievements
	{
		get
		{
			return _achievements;
		}
		private set
		{
			_achievements = value;
		}
	}

	public static void Init(IAchivmentsAsset asset)
	{
		_achievements = new Achievements();
		_achievements.achievement_asset = asset;

		var list_achievements = _achievements.achievement_asset.GetAchivments();
		_achievements.all_achievements_dictionary = new Dictionary<string, Achievement>();
		foreach (var achivment in list_achievements)
		{
			_achievements.all_achievements.Add(achivment);
			// Dictionary.Add throws on a duplicate id, after that achievement was already added to
			// the list.
			_achievements.all_achievements_dictionary.Add(achivment.achivmentId, achivment);
			if (achivment.bindOnInitializaing)
			{
				achivment.Bind();
			}
		}

		AchievementsEvents.OnInit();
	}


	public Achievement GetAchievementByAchievementId(string achievemnetId)
	{
		// The indexer throws KeyNotFoundException for an unknown id.
		return all_achievements_dictionary[achievemnetId];
	}
}

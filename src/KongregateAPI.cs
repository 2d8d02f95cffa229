using UnityEngine;

/// <summary>
/// Sends stats to the page that hosts the game.
/// </summary>
public static class KongregateAPI {

	public static void SubmitData(string statName, int value) {
		Application.ExternalCall("kongregate.stats.submit", statName, value);
	}
}

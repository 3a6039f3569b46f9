/*
 * Picks a random index into the message codes, redrawing until it differs from the previous pick,
 * so two calls in a row never return the same cheer, and returns its localized text.
 */
using System;
using Zalvevex.Common;

public class CheerManager : Manager<CheerManager>
{
	private string[] _randomNiceMessageCodes = {
			"text_awesome",
			"text_great",
			"text_super",
			"text_splendid",
		};

	int _lastMessage = -1;

	public string GetRandomCheer()
	{
		int randomNumber;
		do
		{
			randomNumber = UnityEngine.Random.Range(0, _randomNiceMessageCodes.Length);
		}
		while (randomNumber == _lastMessage);
		_lastMessage = randomNumber;

		return LocalizationManager.GetLocalizedText(_randomNiceMessageCodes[_lastMessage]);
	}
}

/// <summary>
/// Callback taking the player's line, the match's reply and a confirmation.
/// </summary>
public delegate void ResponseMessages(string selfMessage, string charMessage, string confirmation);

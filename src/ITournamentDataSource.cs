using System;

/// <summary>
/// What the tournament panel and the end popup read of a running competition (tournament, record
/// competition or global tournament).
/// </summary>
public interface ITournamentDataSource
{
	string PanelTitle { get; }

	/// <summary>
	/// True when the competition is limited by casts (read CastsLeft), false when by time (read
	/// TimeToFinish).
	/// </summary>
	bool CastsBased { get; }

	TimeSpan TimeToFinish { get; }

	int CastsLeft { get; }

	/// <summary>
	/// Competitors sorted by points, highest first.
	/// </summary>
	ICompetitorDataSource[] Standings { get; }

	/// <summary>
	/// Zero-based place of the player in Standings.
	/// </summary>
	int PlayerPlace { get; }

	int CompetitorsCount { get; }

	string VictoryConditionDescription { get; }

	bool IsFishing { get; }

	/// <summary>
	/// Format of one competitor's points, e.g. "{0:F1} lbs".
	/// </summary>
	string ResultFormat { get; }
}

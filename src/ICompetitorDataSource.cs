/// <summary>
/// One row of competition standings: a tournament bot or player, a records table entry or a
/// global tournament session.
/// </summary>
public interface ICompetitorDataSource
{
	string Name { get; }

	/// <summary>
	/// Score under the competition's victory term; standings are sorted on it, highest first.
	/// </summary>
	float Points { get; }

	bool IsPlayer { get; }
}

/// <summary>
/// Callback signature taking a single CompetitionData value.
/// </summary>
public delegate void GetCompetitionDataCallback(CompetitionData data);

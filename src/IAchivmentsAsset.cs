/// <summary>
/// The list of achievements that Achievements.Init takes.
/// </summary>
public interface IAchivmentsAsset
{
	Achievement [] GetAchivments();
}

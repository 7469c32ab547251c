/// <summary>
/// A mission's grade: low for the normal delivery and passenger jobs, the others for the special
/// drive-in jobs (watch an ad, go to the garage, buy fuel). Saved and read back by name.
/// </summary>
public enum MissionGrade
{
    low, medium, high, small,
}

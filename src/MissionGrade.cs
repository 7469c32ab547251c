/// <summary>
/// A mission's grade: low for the normal delivery and passenger jobs, medium for the garage and fuel
/// jobs, high for the watch-ad job. Saved and read back by name.
/// </summary>
public enum MissionGrade
{
    low, medium, high,
}

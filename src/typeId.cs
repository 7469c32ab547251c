/// <summary>
/// The kind of a mission's business or delivery: first the special jobs (movie is the watch-ad job),
/// then the deliveries and the passenger. MissionControlCenter picks a mission's icon from
/// missionIconList by this value, so the list follows this order; the phone gives no sender name to
/// the garage, oil and 0 (movie) jobs.
/// </summary>
public enum typeId
{
    movie, garage, oil, backgoods, dahezi, food, gift, newspaper, people, pisa, post,
}

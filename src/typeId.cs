/// <summary>
/// The kind of a mission's business or delivery. MissionControlCenter picks a mission's icon from
/// missionIconList by this value, so the list follows this order.
/// </summary>
public enum typeId
{
    backgoods, dahezi, food, garage, gift, movie, newspaper, oil, people, pisa, post, window,
}

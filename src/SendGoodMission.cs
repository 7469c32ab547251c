/*
 * A MissionBaseNode subtype that adds no members of its own.
 */
using UnityEngine;

public class SendGoodMission : MissionBaseNode
{
}

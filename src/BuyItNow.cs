/*
 * Declares an SDKComponent subtype that adds no members of its own.
 */
using UnityEngine;

public class BuyItNow : SDKComponent
{
}

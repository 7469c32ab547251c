// Stand-in for the ads test panel's scrolling console (ScrollableText): it keeps the lines appended to it.
using System.Collections.Generic;
using UnityEngine;

public class ScrollableText : MonoBehaviour
{
    public List<string> messages = new List<string>();

    public void Append(string message) { messages.Add(message); }
}

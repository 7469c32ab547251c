// Stand-in for Unity's KeyCode enum (the key numbers Unity uses).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape=27, C=99, V=118
    }
}

// SoundSetting.cs imports this namespace of the game's library without using a type from it.
namespace eeGames.SceneManage
{
}

// Stand-in for the Audio Toolkit plug-in (a sound device): no sound, each call prints one line.
using System;

public class AudioController
{
	public static void Play(string audioID) { Console.WriteLine("sound: " + audioID); }
	public static void PlayMusic(string audioID) { Console.WriteLine("music: " + audioID); }
	public static void Stop(string audioID, float fadeOut) { Console.WriteLine("stop: " + audioID); }
	public static void PauseCategory(string categoryName, float fadeOut = 0) { Console.WriteLine("pause: " + categoryName); }
	public static void UnpauseCategory(string categoryName, float fadeIn = 0) { Console.WriteLine("unpause: " + categoryName); }
}

using System;
using UnityEngine;

namespace EatMe.Player
{
	/// <summary>
	/// Starts the game as the engine would: builds the start scene, then runs frames until Ctrl+C (or for the number
	/// of frames given as the first argument).
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			PlayerLoop.RealTime = true;
			Console.CancelKeyPress += (sender, e) => {
				e.Cancel = true;
				Application.Quit();
			};
			PlayerScene.Build();
			PlayerLoop.Run(args.Length > 0 ? int.Parse(args[0]) : int.MaxValue);
		}
	}
}

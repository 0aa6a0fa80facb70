using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void BootsToTheTitleAndAKeyReachesSceneManager()
	{
		EngineLoop.Reset();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Host.Run(new StringReader("wait 2\nkey Escape\n"));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("> wait 2\nscene: TITLE\n> key Escape\nsound: BUTTON_COMMON\n", output.ToString().Replace("\r", ""));
	}
}

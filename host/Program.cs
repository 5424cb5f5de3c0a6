using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads commands from standard input, one a line, echoing each, until quit, end of input or Application.Quit.
/// The save folder: --save DIR, else HOST_SAVE_DIR, else "save" beside the program.
/// </summary>
public static class Program
{
    public static int Main( string[] args )
    {
        string save = Environment.GetEnvironmentVariable( "HOST_SAVE_DIR" );
        int i = Array.IndexOf( args, "--save" );
        if( i >= 0 && i + 1 < args.Length )
            save = args[i + 1];

        Game.Setup( string.IsNullOrEmpty( save ) ? Path.Combine( AppContext.BaseDirectory, "save" ) : save );
        Game.Start();

        string line;
        while( !Engine.QuitRequested && (line = Console.ReadLine()) != null )
        {
            Console.WriteLine( "> " + line );
            if( !Game.Command( line, Console.Out ) )
                break;
        }
        // Unity writes PlayerPrefs to disk when the application ends.
        PlayerPrefs.Save();
        return 0;
    }
}

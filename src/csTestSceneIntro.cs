using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class csTestSceneIntro : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}



	/// <summary>
	/// Depth-first walk from Application.dataPath using an explicit stack.
	/// </summary>
	static public string[] GetResourcesDirectories()
	{
		List<string> ret = new List<string>();
		Stack<string> stack = new Stack<string>();

		// Add the root directory to the stack
		stack.Push(Application.dataPath);

		// While we have directories to process...
		while (stack.Count > 0)
		{
			// Grab a directory off the stack
			string currentDir = stack.Pop();

			try
			{
				// Look through each subdirectory of the current path...
				foreach (string dir in Directory.GetDirectories(currentDir))
				{
					// If we find a subdirectory called "Resources"
					// then add it to the return list
					if (Path.GetFileName(dir).Equals("Resources")) 
					{
						ret.Add(dir);
					}

					// Add this directory to the stack so we can
					// seach it later
					stack.Push(dir);
				}
			}
			catch
			{
				// This usually means the directory is some
				// platform-specific directory that we don't have
				// access to -- just print an error and keep going
				Debug.LogError ("Directory " + currentDir + " couldn't be read from.");
			}
		}

		return ret.ToArray();
	}
}

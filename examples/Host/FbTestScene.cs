using UnityEngine;

// The fbtest scene: one object with the Facebook test screen.
public static class FbTestScene
{
	public static void Build()
	{
		new GameObject("FacebookTestRunner").AddComponent<FacebookTestRunner>();
	}
}

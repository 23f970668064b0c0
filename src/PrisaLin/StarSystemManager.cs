/*
 * Switches the active environment by loading a named config from Resources into a SpaceTool and
 * collecting its StaticSpaceManagers whose moveCoeff is nonzero. Awake stores the component in a
 * static field, so the static Atlas getter reaches the atlas passed through SetDependencies; both
 * must run before Atlas is read. The first ChangeSystem call loads index 0 directly, and later
 * calls go through the Change coroutine, which loads the next index in the cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PrisaLin
{
	public class StarSystemManager : EnvironmentManager 
	{
		const int MAX_LENGTH = 300;

		private ISpaceAtlasHolder _atlasHolder;
		[SerializeField] private Transform particleSystem;
		[SerializeField] private List<SpaceTool> spacetools = new List<SpaceTool>();

		private IGXAtlas galacticAtlas;
		private int currentActive;

		private bool isFirst = true;

		private StaticSpaceManager[] spaceMovables;
		private static StarSystemManager instance = null;
	    public bool isLoaded;


		public static IGXAtlas Atlas
		{
			get { return instance.galacticAtlas; }
			set { }
		}

	    public void ChangeSystem(string configName, System.Action callback)
		{
			if (isFirst)
			{
				isFirst = false;
				LoadFromConfig(0, configName);
				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				// Change never yields before its work, so StartCoroutine runs it to the end at
				// once and the callback fires before ChangeSystem returns.
				StartCoroutine(Change(configName, callback));
			}
		}

		private void LoadFromConfig(int idx, string configName)
		{
			// The particle system is switched on even when idx is out of range and nothing is
			// loaded.
			particleSystem.gameObject.SetActive(true);
			if (spacetools == null || idx >= spacetools.Count)
			{
				return;
			}

			var config = (TextAsset)Resources.Load(Common.ResourcesConfig.GetPath(configName));

		    spacetools[0].Load(_shipEngine, config.text, true, false);

			var list = new List<StaticSpaceManager>();
			// The true argument includes inactive children.
			var staticsSpaceManager = spacetools[idx].GetComponentsInChildren<StaticSpaceManager>(true);
			list.AddRange(staticsSpaceManager);

			// Walking backwards keeps RemoveAt from shifting items that are still to be visited.
			for (int i = list.Count - 1; i >= 0; --i) {
				var m = list[i];
				if (m.moveCoeff == 0) {
					list.RemoveAt(i);
				}
			}

			spaceMovables = list.ToArray();
		}

		IEnumerator Change(string configName, System.Action callback)
		{
			var next = GetNextActive();
			LoadFromConfig(next, configName);

			if (callback != null)
			{
				callback();
			}

			yield break;
		}

		void Awake()
		{
			instance = this;
		}

		public void SetDependencies(ISpaceAtlasHolder atlasHolder)
		{
			_atlasHolder = atlasHolder;
			Initialize();
		}

		private void Initialize()
		{
			galacticAtlas = _atlasHolder.atlas;
		}

		private int GetNextActive()
		{
			int next = currentActive + 1;
			// Wraps around: with 3 tools and currentActive 2 this returns 0, with one tool always
			// 0.
			if (next >= spacetools.Count)
			{
				next = 0;
			}
			return next;
		}
	}
}

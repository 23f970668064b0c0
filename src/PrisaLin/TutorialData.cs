/*
 * Tutorial configuration model. TutorialData holds an arrow prefab name, a list of steps and a
 * list of disabling ranges, and every level converts to and from string-keyed dictionaries; nested
 * lists go through ParseUtils.SerializeArray and ParseSerializeArray. A step carries its type,
 * text, pointer rotation, two offsets, the UI names it unlocks, events that show or hide it,
 * event-to-step links and three reward amounts. The Ex types form a parallel, flatter format: the
 * step keeps its type as a plain string with a single x/y offset, and has no rewards or UI lists.
 * Most fields read back a zero, false or empty default when their key is absent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin 
{
    /// <summary>
    /// A pair of event and step names, used as list items in nameEventsToPrevStep by both step
    /// types.
    /// </summary>
    [System.Serializable]
	public class PrevStepData : IDataSerializable 
	{
		public string nameEvent = string.Empty;
		public string nameStep = string.Empty;

		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("nameEvent", nameEvent);
			result.Add("nameStep", nameStep);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			nameEvent = ParseUtils.Parse<string>("nameEvent", dic, string.Empty);
			nameStep = ParseUtils.Parse<string>("nameStep", dic, string.Empty);
		}
	}


    [System.Serializable]
	public class TutorialStepData : IDataSerializable 
	{
        /// <summary>
        /// Space and Header only shape how fields appear in Unity's Inspector; they have no effect
        /// on the dictionary format.
        /// </summary>
        [Space(10)]
		public int stepNumber;

        [Header("Тип шага")]
		public TutorialStepType stepType;
        [Header("Поворот указателя( градусы )")]
		public int arrowRotation = 0;
		public float count;
		public bool save;
		public bool startPoint;
		public bool hideWhenModal;
        [Header("порядковый номер(создается автоматич.)")]
		public int Index = 0;

        /// <summary>
        /// The three reward amounts are whole numbers stored as ints, each 0 when its key is
        /// absent.
        /// </summary>
        [Header("награда за выполнение шага sc")]
		public int rewardSC;
        [Header("награда за выполнение шага ic")]
		public int rewardIC;
        [Header("награда за выполнение шага pp")]
		public int rewardPP;

		/// <summary>
		/// StepName and name are separate values, each with its own key.
		/// </summary>
		public string StepName = string.Empty;
		public string name = string.Empty;
		public string text = string.Empty;
		public string param = string.Empty;
        [Header("Смещение всего относительно таргета")]
		public Vector3 offsetAll = Vector3.zero;

        [Header("Смещение сообщения относит. указателя")]
		public Vector3 offsetMessage = Vector3.zero;
        [Header("Устарело! Список элементов по которым нельзя кликать")]
		public List<string> namesDisabledUI = new List<string>();

        [Header("Список элементов возможных для клика(открывает данный шаг)")]
		public List<string> namesUnlockedUIElts = new List<string>();

		/// <summary>
		/// Event names listed here and in nameEventsHide are stored as string arrays and read back
		/// as new lists.
		/// </summary>
		public List<string> nameEventsShow = new List<string>();
		public List<string> nameEventsHide = new List<string>();
        
        public List<PrevStepData> nameEventsToPrevStep = new List<PrevStepData>();

		/// <summary>
		/// Starts true and also reads as true when its key is absent, unlike the other flags, which
		/// default to false.
		/// </summary>
		public bool IsPossibleCombat = true;
		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			// Keys mostly match the field names. The exceptions are stepType, stored as "type",
			// and the two vectors, split into separate x and y keys.
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("StepName", StepName);
			result.Add("stepNumber", stepNumber);
			result.Add("name", name);
			// The enum is stored by member name. Renaming a TutorialStepType member changes what
			// is written and which stored names map to it on read.
			result.Add("type", stepType.ToString());
			result.Add("arrowRotation", arrowRotation);
			result.Add("text", text);
			result.Add("param", param);
			// count is added as a float, while DeSerialize reads it as a double and narrows it.
			result.Add("count", count);
			result.Add("save", save);
			result.Add("startPoint", startPoint);
			result.Add("offsetAll_x", offsetAll.x);
			result.Add("offsetAll_y", offsetAll.y);
			result.Add("offsetMessage_x", offsetMessage.x);
			result.Add("offsetMessage_y", offsetMessage.y);
			result.Add("nameEventsShow", nameEventsShow.ToArray());
			result.Add("nameEventsHide", nameEventsHide.ToArray());
			ParseUtils.SerializeArray<PrevStepData>("nameEventsToPrevStep", result, nameEventsToPrevStep);
			result.Add("namesDisabledUI", namesDisabledUI.ToArray());
			result.Add("namesUnlockedUIElts", namesUnlockedUIElts.ToArray());
			result.Add("hideWhenModal", hideWhenModal);
			result.Add("IsPossibleCombat", IsPossibleCombat);

			result.Add("rewardSC", rewardSC);
			result.Add("rewardIC", rewardIC);
			result.Add("rewardPP", rewardPP);
			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			StepName = ParseUtils.Parse<string>("StepName", dic, string.Empty);
			stepNumber = ParseUtils.Parse<int>("stepNumber", dic, 0);
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			// An absent type key gives TutorialStepType.empty.
			stepType = ParseUtils.ParseEnum<TutorialStepType>("type", dic, TutorialStepType.empty);
			arrowRotation = ParseUtils.Parse<int>("arrowRotation", dic, 0);
			text = ParseUtils.Parse<string>("text", dic, string.Empty);
			param = ParseUtils.Parse<string>("param", dic, string.Empty);
			count = (float)ParseUtils.Parse<double>("count", dic, 0);
			save = ParseUtils.Parse<bool>("save", dic, false);
			startPoint = ParseUtils.Parse<bool>("startPoint", dic, false);
			// Setting offsetAll.x directly works because offsetAll is a field, not a property, so
			// the Vector3 struct is changed in place.
			offsetAll.x = (float)ParseUtils.Parse<double>("offsetAll_x", dic, 0);
			offsetAll.y = (float)ParseUtils.Parse<double>("offsetAll_y", dic, 0);
			offsetMessage.x = (float)ParseUtils.Parse<double>("offsetMessage_x", dic, 0);
			offsetMessage.y = (float)ParseUtils.Parse<double>("offsetMessage_y", dic, 0);
			// Lists are replaced with new instances rather than refilled, so any outside reference
			// to an old list stops tracking this step.
			nameEventsShow = ParseUtils.ParseList<string>("nameEventsShow", dic, new List<string>());
			nameEventsHide = ParseUtils.ParseList<string>("nameEventsHide", dic, new List<string>());
			nameEventsToPrevStep = ParseUtils.ParseSerializeArray<PrevStepData>("nameEventsToPrevStep", dic);

			namesDisabledUI = ParseUtils.ParseList<string>("namesDisabledUI", dic, new List<string>());
			namesUnlockedUIElts = ParseUtils.ParseList<string>("namesUnlockedUIElts", dic, new List<string>());
			hideWhenModal = ParseUtils.Parse<bool>("hideWhenModal", dic, false);
			// Missing key keeps the true default, matching the field initializer.
			IsPossibleCombat = ParseUtils.Parse<bool>("IsPossibleCombat", dic, true);

			rewardSC = ParseUtils.Parse<int>("rewardSC", dic, 0);
			rewardIC = ParseUtils.Parse<int>("rewardIC", dic, 0);
			rewardPP = ParseUtils.Parse<int>("rewardPP", dic, 0);
		}
	}

    /// <summary>
    /// Same two fields and the same keys as PrevStepData.
    /// </summary>
    [System.Serializable]
	public class PrevStepDataEx : IDataSerializable 
	{
		public string nameEvent = string.Empty;
		public string nameStep = string.Empty;

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("nameEvent", nameEvent);
			result.Add("nameStep", nameStep);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			nameEvent = ParseUtils.Parse<string>("nameEvent", dic, string.Empty);
			nameStep = ParseUtils.Parse<string>("nameStep", dic, string.Empty);
		}
	}

    /// <summary>
    /// The flat step format: the type is free text rather than an enum, a single offset pair
    /// replaces the two vectors, and there are no reward, UI-name or combat fields.
    /// </summary>
    [System.Serializable]
	public class TutorialStepDataEx : IDataSerializable 
	{
		public int stepNumber;
		public float count;
		public bool save;
		public bool startPoint;
		public float offset_x;
		public float offset_y;

		public string name = string.Empty;
		public string type = string.Empty;
		public string text = string.Empty;
		public string param = string.Empty;

		public List<string> nameEventsShow = new List<string>();
		public List<string> nameEventsHide = new List<string>();
		/// <summary>
		/// Each link is a PrevStepData, so it shares the nested format of TutorialStepData's links.
		/// </summary>
		public List<PrevStepData> nameEventsToPrevStep = new List<PrevStepData>();

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("stepNumber", stepNumber);
			result.Add("name", name);
			// The type string is written exactly as stored, with no enum conversion.
			result.Add("type", type);
			result.Add("text", text);
			result.Add("param", param);
			result.Add("count", count);
			result.Add("save", save);
			result.Add("startPoint", startPoint);
			// count and the offsets are added as floats, read back through a double parse and
			// narrowed to float.
			result.Add("offset_x", offset_x);
			result.Add("offset_y", offset_y);
			result.Add("nameEventsShow", nameEventsShow.ToArray());
			result.Add("nameEventsHide", nameEventsHide.ToArray());
			ParseUtils.SerializeArray<PrevStepData>("nameEventsToPrevStep", result, nameEventsToPrevStep);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			stepNumber = ParseUtils.Parse<int>("stepNumber", dic, 0);
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			type = ParseUtils.Parse<string>("type", dic, string.Empty);
			text = ParseUtils.Parse<string>("text", dic, string.Empty);
			param = ParseUtils.Parse<string>("param", dic, string.Empty);
			count = (float)ParseUtils.Parse<double>("count", dic, 0);
			save = ParseUtils.Parse<bool>("save", dic, false);
			startPoint = ParseUtils.Parse<bool>("startPoint", dic, false);
			offset_x = (float)ParseUtils.Parse<double>("offset_x", dic, 0);
			offset_y = (float)ParseUtils.Parse<double>("offset_y", dic, 0);
			nameEventsShow = ParseUtils.ParseList<string>("nameEventsShow", dic, new List<string>());
			nameEventsHide = ParseUtils.ParseList<string>("nameEventsHide", dic, new List<string>());
			nameEventsToPrevStep = ParseUtils.ParseSerializeArray<PrevStepData>("nameEventsToPrevStep", dic);
		}
	}

    /// <summary>
    /// A named range of steps from fromStep to toStep plus a startPointToUnlock name; all four
    /// values are plain strings, empty when absent.
    /// </summary>
    [System.Serializable]
	public class TutorialDisablingData : IDataSerializable 
	{
		public string name = string.Empty;
		public string fromStep = string.Empty;
		public string toStep = string.Empty;
		public string startPointToUnlock = string.Empty;

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("name", name);
			result.Add("fromStep", fromStep);
			result.Add("toStep", toStep);
			result.Add("startPointToUnlock", startPointToUnlock);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			fromStep = ParseUtils.Parse<string>("fromStep", dic, string.Empty);
			toStep = ParseUtils.Parse<string>("toStep", dic, string.Empty);
			startPointToUnlock = ParseUtils.Parse<string>("startPointToUnlock", dic, string.Empty);
		}
	}

    /// <summary>
    /// Root of the tutorial configuration; its step and disabling lists are nested through
    /// ParseUtils.
    /// </summary>
    [System.Serializable]
	public class TutorialData : IDataSerializable 
	{
		/// <summary>
		/// Starts as "TutorialArrow", but DeSerialize sets it to an empty string when the key is
		/// absent.
		/// </summary>
		public string arrowPrefab = "TutorialArrow";
		public List<TutorialStepData> steps = new List<TutorialStepData>();
		public List<TutorialDisablingData> disablings = new List<TutorialDisablingData>();

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("arrowPrefab", arrowPrefab);
			// Each step and disabling is written through its own Serialize under the list key.
			ParseUtils.SerializeArray<TutorialStepData>("steps", result, steps);
			ParseUtils.SerializeArray<TutorialDisablingData>("disablings", result, disablings);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			arrowPrefab = ParseUtils.Parse<string>("arrowPrefab", dic, string.Empty);
			// Both lists are replaced wholesale by newly parsed lists, not merged into the old
			// ones.
			steps = ParseUtils.ParseSerializeArray<TutorialStepData>("steps", dic);
			disablings = ParseUtils.ParseSerializeArray<TutorialDisablingData>("disablings", dic);
		}
	}

    /// <summary>
    /// The same layout and key names as TutorialData, but built from the Ex step and disabling
    /// types.
    /// </summary>
    [System.Serializable]
	public class TutorialDataEx : IDataSerializable 
	{
		public string arrowPrefab = "TutorialArrow";
		public List<TutorialStepDataEx> steps = new List<TutorialStepDataEx>();
		public List<TutorialDisablingDataEx> disablings = new List<TutorialDisablingDataEx>();

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("arrowPrefab", arrowPrefab);
			ParseUtils.SerializeArray<TutorialStepDataEx>("steps", result, steps);
			ParseUtils.SerializeArray<TutorialDisablingDataEx>("disablings", result, disablings);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			arrowPrefab = ParseUtils.Parse<string>("arrowPrefab", dic, string.Empty);
			// Steps parse as TutorialStepDataEx, so the step keys this format lacks, such as
			// rewards or UI lists, are ignored.
			steps = ParseUtils.ParseSerializeArray<TutorialStepDataEx>("steps", dic);

			disablings = ParseUtils.ParseSerializeArray<TutorialDisablingDataEx>("disablings", dic);
		}
	}

    /// <summary>
    /// A field-for-field twin of TutorialDisablingData with identical keys.
    /// </summary>
    [System.Serializable]
	public class TutorialDisablingDataEx : IDataSerializable 
	{

		public string name = string.Empty;
		public string fromStep = string.Empty;
		public string toStep = string.Empty;
		public string startPointToUnlock = string.Empty;

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("name", name);
			result.Add("fromStep", fromStep);
			result.Add("toStep", toStep);
			result.Add("startPointToUnlock", startPointToUnlock);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			fromStep = ParseUtils.Parse<string>("fromStep", dic, string.Empty);
			toStep = ParseUtils.Parse<string>("toStep", dic, string.Empty);
			startPointToUnlock = ParseUtils.Parse<string>("startPointToUnlock", dic, string.Empty);
		}
	}
}

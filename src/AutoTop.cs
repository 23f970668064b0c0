/*
 * Pins a log scrollbar to value 1 two frames after the watched text changes; each new change
 * restarts the two-frame countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoTop : MonoBehaviour
{
	public Text LogOutput;
	
	public Scrollbar LogScrollBar;
	
	string _oldText;
	int _flSet = 0;
	
	protected void Update()
	{
		if (LogOutput == null)
		{
			return;
		}
		
		if (LogScrollBar == null)
		{
			return;
		}
		
		if (_flSet > 0)
		{
			--_flSet;
			if (_flSet == 0)
			{
				LogScrollBar.value = 1;
			}
		}
		
		if (_oldText != LogOutput.text)
		{
			_oldText = LogOutput.text;
			_flSet = 2;
		}
	}
}

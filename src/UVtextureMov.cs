/*
 * Scrolls a material's texture offset by speed times deltaTime on each axis. A looping axis wraps
 * with %= 1, while a non-looping axis stops at its end offset once reached. The named property is
 * used if present, otherwise _MainTex, and offsets restart on enable.
 */
using UnityEngine;

public class UVtextureMov : MonoBehaviour
{
	public string TextureName = string.Empty;
	
	public float offsetu;
	public float offsetv;
	public float endOffsetU;
	public float endOffsetV;

	private float _curOffsetU;
	private float _curOffsetV;
	private Material _material;
	
	public float scrollSpeedu = 0.5F;
	public float scrollSpeedv = 0.5F;
	
	public bool IsLoopU = true;
	public bool IsLoopV = true;
	
	private void Awake()
	{
		_curOffsetU = offsetu;
		_curOffsetV = offsetv;
	}
	
	private void OnEnable()
	{
		_curOffsetU = offsetu;
		_curOffsetV = offsetv;
	}
	
	private void Update()
	{
		if (_material == null)
		{
			_material = GetComponent<Renderer>().material;
		}
		
		float prevOffsetU = _curOffsetU;
		float prevOffsetV = _curOffsetV;
		
		_curOffsetU += Time.deltaTime * scrollSpeedu;
		_curOffsetV += Time.deltaTime * scrollSpeedv;
		
		if (!IsLoopU)
		{
			// The product is zero or negative when the step lands on or crosses the end from
			// either side, e.g. prev 0.9, cur 1.1, end 1.0 gives -0.01.
			if ((prevOffsetU - endOffsetU) * (_curOffsetU - endOffsetU) <= 0)
			{
				_curOffsetU = endOffsetU;
			}
		}
		
		if (!IsLoopV)
		{
			if ((prevOffsetV - endOffsetV) * (_curOffsetV - endOffsetV) <= 0)
			{
				_curOffsetV = endOffsetV;
			}
		}
		
		if (IsLoopU)
		{
			_curOffsetU %= 1;
		}
		
		if (IsLoopV)
		{
			_curOffsetV %= 1;
		}
		
		if (_material.HasProperty(TextureName))
		{
			_material.SetTextureOffset(TextureName, new Vector2(_curOffsetU, _curOffsetV));
		}
		else
		{
			_material.SetTextureOffset("_MainTex", new Vector2(_curOffsetU, _curOffsetV));
		}
	}
}

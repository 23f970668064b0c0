using UnityEngine;

using PrisaLin;

//дочерние объекты для звезды
public class CoinGlow : MonoBehaviour
{
	//True - для простого присоединения как дочернего компонента
	[SerializeField]
	public bool isTemplate = true;

	/// <summary>
	/// Self-destruction after half a second only happens for non-template instances.
	/// </summary>
	void Start()
	{
		Invoke("DoDestroy", 0.5f);
	}

	private void DoDestroy()
	{
		//Если не шаблон для других эффектов, а используется локально - удаляем
		if (!isTemplate)
			UnityUtils.Destroy(this.gameObject, false);
	}
}

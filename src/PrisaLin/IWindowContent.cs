/*
 * Contract filling a window with character, enemy flag, text, rewards, money and button key.
 */
namespace PrisaLin
{
	public interface IWindowContent
	{
		void ShowContent(string characterName, bool isEnemy, string text, BoostData reward, MoneyData money, string buttonLocaleKey);
	}
}

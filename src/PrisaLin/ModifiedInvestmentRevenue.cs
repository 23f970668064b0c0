/*
 * Computes investment income by sending money through the shared money modifier pipeline with the
 * InvestmentsIncome bonus type, along with the current star system value that boosts add on top.
 */
using Zenject;

namespace PrisaLin {
  public class ModifiedInvestmentRevenue : IModifiedInvestmentRevenue {
    private const double REFACTORING_VALUE = 0.0d;

    private readonly IModifiedMoney _modifiedMoney;
    private readonly IPlayerData _playerData;
    private readonly IConfigs _configs;
    private readonly ICalculateStarSystemValue _calculateStarSystemValue;

    [Inject]
    public ModifiedInvestmentRevenue(IModifiedMoney modefiedMoney,
                                     IPlayerData playerData,
                                     IConfigs configs, 
                                     ICalculateStarSystemValue calculateStarSystemValue) {
      _modifiedMoney = modefiedMoney;
      _playerData = playerData;
      _configs = configs;
      _calculateStarSystemValue = calculateStarSystemValue;
    }

    public MoneyData GetModifiedInvestmentRevenu(MoneyData money, bool createNew, bool ignoreBoosts) {
      // The star system value is recomputed on each call and handed to GetModifiedMoney, which in
      // ModifiedMoney adds it once for each matching boost.
      double starSystemValue = _calculateStarSystemValue.Calculate();
      return _modifiedMoney.GetModifiedMoney(money, ValueType.InvestmentsIncome, createNew, starSystemValue, ignoreBoosts);
    }
  }
}

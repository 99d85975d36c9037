/*
 * Buys lives, boosters and store products through lobby signals and checks how the player's promo
 * and real gem balances, health, boosters and saved PlayerPrefs change, including when gems fall
 * short or the purchase is not paid.
 */
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace ObroMex.Tests
{
    public class StoreTests
    {
        [Fact]
        public void LivesTakePromoGemsBeforeRealUntilGemsRunShort()
        {
            var lobby = LobbyHelpers.Lobby(() =>
            {
                LobbyHelpers.SaveHealth(0);
                PlayerPrefs.SetInt("hard_currency", 5);
                PlayerPrefs.SetInt("real_hard_currency", 30);
            });
            var player = TestGame.Project.Resolve<Player>();
            var lacks = 0;
            lobby.Resolve<HardCurrencyLackSignal>().Listen(() => lacks++);

            // The health store window fires BuyLivesSignal; LivesPrice 20 = promo 5 + real 15.
            lobby.Resolve<BuyLivesSignal>().Fire();
            // Health rises from 0 to 5, compared to two decimal places.
            Assert.Equal(5f, player.Health, 2);
            Assert.Equal(new[] { 0, 15 }, new[] { player.PromoHardCurrency, player.RealHardCurrency });
            Assert.Equal(15, PlayerPrefs.GetInt("real_hard_currency"));

            // 15 gems left: the lack is reported and nothing changes.
            player.Health = 1;
            lobby.Resolve<BuyLivesSignal>().Fire();
            Assert.Equal(1, lacks);
            Assert.Equal(15, player.HardCurrency);
            Assert.Equal(1f, player.Health, 2);
        }

        [Fact]
        public void BoosterIsBoughtWithGemsAndStoreProductOnlyWhenPaid()
        {
            var lobby = LobbyHelpers.Lobby(() => PlayerPrefs.SetInt("hard_currency", 100));
            var player = TestGame.Project.Resolve<Player>();

            // The booster window fires BuyBoosterSignal(type): Shovel costs 50 for 3.
            lobby.Resolve<BuyBoosterSignal>().Fire(BoosterType.Shovel);
            Assert.Equal(50, player.HardCurrency);
            // Four after buying three means the player already held one Shovel.
            Assert.Equal(4, player.GetBoostersAmount(BoosterType.Shovel));

            // The store window fires BuyStoreProductSignal(id): the billing stand-in does not pay.
            lobby.Resolve<BuyStoreProductSignal>().Fire("starter_kit");
            Assert.Equal(50, player.HardCurrency);
            Assert.Equal(0, PlayerPrefs.GetInt("purchased_item_starter_kit"));

            // Paid, the kit's reward is granted and saved.
            UnityPurchasing.StandInStorePays = true;
            try
            {
                lobby.Resolve<BuyStoreProductSignal>().Fire("starter_kit");
            }
            finally
            {
                UnityPurchasing.StandInStorePays = false;
            }
            // The kit adds 100 gems to the 50 left and one Shovel to the four held, giving 150 and
            // 5.
            Assert.Equal(new[] { 150, 1200, 3, 5 }, new[]
            {
                player.HardCurrency, player.SoftCurrency,
                player.GetBoostersAmount(BoosterType.StartWithBombs), player.GetBoostersAmount(BoosterType.Shovel)
            });
            Assert.Equal(1, PlayerPrefs.GetInt("purchased_item_starter_kit"));
            // The gem total is also persisted, read back here from PlayerPrefs.
            Assert.Equal(150, PlayerPrefs.GetInt("hard_currency"));
        }
    }
}

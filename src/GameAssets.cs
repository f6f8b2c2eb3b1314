/*
 * Declares the store's catalogue as static items: one currency, six packs that each credit a fixed
 * amount of it (LIVES_25PACK adds 25), ad removal and the unlock. The currency must stay declared
 * first: static initializers run in textual order, and each pack reads PAID_LIVES_CURRENCY.ItemId
 * while being built.
 */
using Soomla.Store;

/// <summary>
/// The store's items: paid lives, their packs, ad removal and the unlock.
/// </summary>
public static class GameAssets
{
    public static VirtualCurrency PAID_LIVES_CURRENCY = new VirtualCurrency("paid_lives");

    public static VirtualCurrencyPack LIVES_5PACK = new VirtualCurrencyPack("lives_5pack", 5, PAID_LIVES_CURRENCY.ItemId);
    public static VirtualCurrencyPack LIVES_25PACK = new VirtualCurrencyPack("lives_25pack", 25, PAID_LIVES_CURRENCY.ItemId);
    public static VirtualCurrencyPack LIVES_50PACK = new VirtualCurrencyPack("lives_50pack", 50, PAID_LIVES_CURRENCY.ItemId);
    public static VirtualCurrencyPack LIVES_125PACK = new VirtualCurrencyPack("lives_125pack", 125, PAID_LIVES_CURRENCY.ItemId);
    public static VirtualCurrencyPack LIVES_500PACK = new VirtualCurrencyPack("lives_500pack", 500, PAID_LIVES_CURRENCY.ItemId);
    public static VirtualCurrencyPack LIVES_1000PACK = new VirtualCurrencyPack("lives_1000pack", 1000, PAID_LIVES_CURRENCY.ItemId);

    public static LifetimeVG NO_ADS_LTVG = new LifetimeVG("no_ads");
    public static LifetimeVG UNLOCKED_LTVG = new LifetimeVG("unlocked");
}

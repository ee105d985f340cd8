/*
 * Categories of game offered, numbered from 0 in declaration order.
 */
namespace Rank.API.Contracts.Data
{
    public enum GameTypes
    {
        Blackjack,
        OtherGame,
        Slots,
        Roulette,
        PokerRoom
    }
}

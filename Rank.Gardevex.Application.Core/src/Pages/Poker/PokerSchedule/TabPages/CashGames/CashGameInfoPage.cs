/*
 * Defines the cash-game info tabbed page in a general and an iOS variant, both tied to
 * CashGameInfoViewModel and both storing the parameter they are given. The parameter object holds
 * the selected CashGame and exposes its waiting and active player lists, falling back to empty
 * lists when no game is set.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.API.Client;
using Rank.API.Contracts;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames
{
  [ViewModelType ( typeof ( CashGameInfoViewModel ) )]
  public class CashGameInfoPage : TabbedPageBase
  {
    public CashGameInfoPage ( CashGameInfoPageParameter navigationParameter )
    {
      NavigationParameter = navigationParameter;
    }
  }

  [ViewModelType ( typeof ( CashGameInfoViewModel ) )]
  public class CashGameInfoPageiOS : TabbedPageBaseiOS
  {
    public CashGameInfoPageiOS ( CashGameInfoPageParameter navigationParameter )
    {
      NavigationParameter = navigationParameter;
    }
  }

  public class CashGameInfoPageParameter
  {
    public CashGameInfoPageParameter ()
    {

    }

    /// <summary>
    /// When CurrentCashGame is null, each read returns a new empty list, so items added to it are
    /// not kept, and the private setter ignores any value it is given.
    /// </summary>
    public List<CashGamePlayerWaiting> WaitingPlayers 
    { 
      get
      { if ( CurrentCashGame != null )
          return CurrentCashGame.listOfCashGameWaitingPlayer; 
        return new List<CashGamePlayerWaiting> ();
      } 
      private set 
      {} 
    }

    public List<CashGamePlayerActive> ActivePlayers 
    { 
      get
      { if ( CurrentCashGame != null )
          return CurrentCashGame.listOfCashGameActivePlayer; 
        return new List<CashGamePlayerActive> ();
      } 
      private set 
      {} 
    }

      public CashGame CurrentCashGame {get; set;}

  }



}

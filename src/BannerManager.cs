using UnityEngine;

using System.Collections.Generic;

public class BannerManager : MonoBehaviour {

    public static BannerManager instance = null;

    public static int playsThisSession = 0;
    public static bool renting = false;

    public enum Type 
    {
        VideoReward,
        RateUs,
        DailyReward,
        UntilReward,
        RentCharacter,
        BuyBanner,
        BuyNow,
        LastChanceToBuy,
        MarketBanner,
        ShareAPic
    }
    
    [Tooltip("Shows only the banners in the array, if empty it will show banners in it's normal way")]
    [Header("Banner debugging"), Space(5.0f)]
    public Type[] debugBanners;
    [Tooltip("Shows the debugged banner only in the first death")]
    public bool onlyFirstTurn;

    [Range(0.0f, 2.0f)]
    public float delayPerBanner = 0.5f;

    private List<Type> bannersToShow = new List<Type>();

    private static int rented_plays = 0;
    private int char_buyBanner;
    private int[] char_rentBanner = new int[3];

    private bool bannersCalculated = false;
    private static bool finishedTutorial = false;

    //ScoreBanner
    public static bool showShareAPic;
    [Tooltip("Puntaje minimo que se debe realizar para que pueda aparecer el banner de ShareAPic")]
    public float minimumScoreForShareAPic= 5;
    void Awake() {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public int showBanner(Type bannerType) {
        // Runs only on the first call for this instance; later calls reuse the same list. It picks
        // both the characters and the banners for this run.
        if(!bannersCalculated) {
            calculateBannerCharacters();
            calculateBannersToShow();
            bannersCalculated = true;
        }

        if(bannersToShow.Contains(bannerType))
            return bannersToShow.IndexOf(bannerType);
        else
            return -1;
    }

    /// <summary>
    /// Three banners at the default 0.5 give 1.5 seconds. LastChanceToBuy raises the delay to 1.5,
    /// so two banners give 3.0.
    /// </summary>
    public float bannerTime() {
        return bannersToShow.Count * delayPerBanner;
    }

    public void addBanner(Type banner) {
        bannersToShow.Add(banner);
        orderBanners();
    }

    public void startRent() {
        renting = true;
        rented_plays = 0;
    }

    public void stopRent() {
        renting = false;
        DataManager.instance.stopRenting();
    }

    public int getBuyChar() {
        return char_buyBanner;
    }

    /// <summary>
    /// Returns the internal array itself, so changes by callers affect this instance.
    /// </summary>
    public int[] getRentChars() {
        return char_rentBanner;
    }

    private void calculateBannerCharacters() {
        // Obtenemos los personajes que no desbloqueamos ni rentamos
        if(DataManager.instance.availableCharacters.Length != 0) {
            List<int> remainingCharacters = new List<int>(DataManager.instance.availableCharacters);
            // List.Remove drops only the first match, so two calls remove up to two entries equal
            // to 0. Absent entries are ignored.
            remainingCharacters.Remove(0);           // Sacamos a Yon y a Makoy que siempre se muestran
            remainingCharacters.Remove(0);

            // Sacamos un personaje de los que ya en renta tenemos y lo mostramos en el banner de compra
            char_buyBanner = remainingCharacters[Random.Range(0, remainingCharacters.Count)];

            // Sacamos las skins de temporada
            for(int i = 24; i < 32; ++i) {
                // Removes ids 24 to 31 except 29.
                if(i != 29)
                    remainingCharacters.Remove(i);
            }

            // Removemos los personajes que ya desbloqueamos
            int[] unlockedCats = SaveGameSystem.getUnlockedCats();
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            for(int i = remainingCharacters.Count - 1; i >= 0; --i) {
                for(int j = 0; j < unlockedCats.Length; ++j) {
                    if(remainingCharacters[i] == unlockedCats[j]) {
                        Debug.Log("Removing character [" + remainingCharacters[i] + "] from banners list");
                        remainingCharacters.RemoveAt(i);
                        break;
                    }
                }
            }

            // si solo quedan 4 (1 del buy y 3 de renta), seteamos noMoreRent en true para ya no mostrar el banner de renta de personajes
            if(remainingCharacters.Count <= 4)
                SaveGameSystem.setNoMoreRent(true);

            // Sacamos 3 personajes de los que ya en renta tenemos y lo mostramos en el banner de renta
            for(int i = 0; i < 3; ++i) {
                if(remainingCharacters.Count == 0) { // Si ya ni con renta alcanza, repetimos un personaje
                    // If the list is empty at i == 0, slot 0 keeps whatever it held before.
                    if(i > 0)
                        char_rentBanner[i] = char_rentBanner[i - 1];
                }
                else {
                    int rentChar = remainingCharacters[Random.Range(0, remainingCharacters.Count)];
                    char_rentBanner[i] = rentChar;
                    // Removed after picking so the three rent slots differ while enough characters
                    // remain.
                    remainingCharacters.Remove(rentChar);
                }
            }
        }

        // Si estamos en renta, forzamos el buy banner a ser el personaje de renta
        if(renting)
            char_buyBanner = DataManager.characterValue;
    }

    private void calculateBannersToShow() {
        int curDailys = SaveGameSystem.getDailysConsumed();
        // RETENCION EN RENTA
        if(renting) {
            bannersToShow.Add(Type.BuyBanner); //comprar personaje
            // rented_plays is static and reset only by startRent. Runs 0 and 1 of a rental get
            // BuyNow; run 2 gets LastChanceToBuy and ends the rental.
            if(rented_plays < 2) {
                bannersToShow.Add(Type.BuyNow);//hacer compra urgente :v
            } else {
                bannersToShow.Add(Type.LastChanceToBuy);
                delayPerBanner = 1.5f;
                
                stopRent();
            }
            rented_plays++;
        }
        // TUTORIAL NORMAL
        else if(curDailys <= 2 && !finishedTutorial) {
            // Inside this branch curDailys is at most 2, so the second test only matches 2.
            // finishedTutorial is static and lasts for the whole process.
            if(curDailys == 0 || curDailys == 1) {
                bannersToShow.Add(Type.DailyReward);
            } else if(curDailys >= 2) {
                    bannersToShow.Add(Type.DailyReward);
                    bannersToShow.Add(Type.UntilReward);

                    finishedTutorial = true;
                    AnalyticsSystem.EndedTutorial();
            }
        } 
        // RETENCION EN JUEGO NORMAL
        else {
            // Random.Range with ints excludes the maximum, so this gives 0..100, 101 values; the
            // band comments are approximate.
            int rand = Random.Range(0, 101);
            
            // 1% no muestra ningun banner al azar
            if(rand == 0) { }
            // 9% 3 banners de recompensa
            else if(rand < 10) {
                bannersToShow.Add(Type.DailyReward);

                if(HeyzapAdsManager.instance.isRewardedVideoAvailable()) {
                    bannersToShow.Add(Type.VideoReward);
                }
                
                bannersToShow.Add(Type.UntilReward);
            }
            // 28% 2 banners de recompensa
            else if(rand < 38) {
                bannersToShow.Add(Type.DailyReward);
                bannersToShow.Add(Type.UntilReward);
            }
            // 19% 2 banners de recompensa
            else if(rand < 57) {
                if(HeyzapAdsManager.instance.isRewardedVideoAvailable()) {
                    bannersToShow.Add(Type.VideoReward);
                }

                bannersToShow.Add(Type.UntilReward);
            }
            // 19% 1 banner de recompensa
            else if(rand < 76) {
                if(HeyzapAdsManager.instance.isRewardedVideoAvailable()) {
                    bannersToShow.Add(Type.VideoReward);
                }
            }
            // 24% 1 banner al azar (que no sea de recompensa) con una puntuacion
            else {
                // Yields 0..3. Values 0 and 1 add nothing, so this band shows no banner half the
                // time.
                rand = Random.Range(0, 4);
                switch(rand) {
                    case 0:
                    case 1:
                        break;
                    case 2:
                        if(!SaveGameSystem.getNoMoreRent()) {
                            bannersToShow.Add(Type.RentCharacter);
                        }
                        break;
                    case 3:
                        bannersToShow.Add(Type.ShareAPic);
                        break;
                }
            }

            if(playsThisSession == 0) {
                bannersToShow.Add(Type.DailyReward);
            } else if (playsThisSession < 4 && !DataManager.watchedVideo && HeyzapAdsManager.instance.isRewardedVideoAvailable()) {
                bannersToShow.Add(Type.VideoReward);
            }
        }

        // agregar banners prioritarios (usados en retencion de renta tambien)
        if(RewardScreen.minutos < 5) {
            bannersToShow.Add(Type.DailyReward);
        } else if(RewardScreen.minutos < 9) {
            // Yields 1 or 2, so this is a 50% chance.
            int min_rand = Random.Range(1, 3);
            if(min_rand == 2) {
                bannersToShow.Add(Type.DailyReward);
            }
        }
        if(SaveGameSystem.getCoins() >= 88) {
            bannersToShow.Add(Type.UntilReward);
        }

        // Un banner puede estar dos veces: se deja una sola copia para que cada Remove lo quite del todo
        orderBanners();

        if(Application.internetReachability == NetworkReachability.NotReachable) {
            bannersToShow.Remove(Type.VideoReward);
        }

        if(DataManager.instance.gameEnd()) {
            bannersToShow.Remove(Type.UntilReward);
            bannersToShow.Remove(Type.BuyBanner);
            bannersToShow.Remove(Type.RentCharacter);
            bannersToShow.Remove(Type.BuyBanner);
        }

        // A purchase banner suppresses every reward and social banner, including ones just added
        // as priority.
        if(bannersToShow.Contains(Type.RentCharacter) || bannersToShow.Contains(Type.BuyBanner) || bannersToShow.Contains(Type.MarketBanner)) {
            bannersToShow.Remove(Type.RateUs);
            bannersToShow.Remove(Type.VideoReward);
            bannersToShow.Remove(Type.DailyReward);
            bannersToShow.Remove(Type.UntilReward);
            bannersToShow.Remove(Type.ShareAPic);
        }
        // agregado para ShareAPic
        if(showShareAPic && minimumScoreForShareAPic <= PlayerScript.posScore) {
            // Runs after the purchase filter, so a pending ShareAPic replaces every other banner.
            // The flag is cleared so it fires once.
            bannersToShow.Clear();
            bannersToShow.Add(Type.ShareAPic);
            showShareAPic = false;
        }
        if(minimumScoreForShareAPic > PlayerScript.posScore) {
            bannersToShow.Remove(Type.ShareAPic);
        }

        // remover los banners que son incompatibles con el build de pago
        if(DataManager.FRENCH_PREMIUM_BUILD) {
            // Runs after the ShareAPic override, so in this build that override leaves an empty
            // list.
            bannersToShow.Remove(Type.RentCharacter);
            bannersToShow.Remove(Type.BuyNow);
            bannersToShow.Remove(Type.VideoReward);
            bannersToShow.Remove(Type.LastChanceToBuy);
            bannersToShow.Remove(Type.BuyBanner);
            bannersToShow.Remove(Type.MarketBanner);
            bannersToShow.Remove(Type.RateUs);
            bannersToShow.Remove(Type.ShareAPic);
        }

        // debugging system
        if(debugBanners.Length != 0) {
            // si no esta seteado para ver solo el primer turno, o, si lo esta y este es el primer turno del juego
            if(!onlyFirstTurn || (onlyFirstTurn && playsThisSession == 0))  { 
                debuggingSystem();
            }
        }

        orderBanners();

        // Incremented after the list is built, so the playsThisSession == 0 checks above mean the
        // first run of the session.
        playsThisSession++;

        Invoke("tryShowInterstitial", 0.05f);
    }

    void tryShowInterstitial() {
        // Counted after the increment, so a frequency of 4 passes from the third run on, and on
        // every later call.
        if(playsThisSession > HeyzapAdsManager.instance.interstitialFrequency - 2) {
            HeyzapAdsManager.instance.ShowInterstital();
        }
    }

    /// <summary>
    /// Rebuilds the list in enum declaration order, not insertion order, and collapses duplicates
    /// into one entry. Indices from showBanner therefore follow that order: DailyReward then
    /// UntilReward gives 0 and 1.
    /// </summary>
    void orderBanners(){
        List<Type> orderedBanners = new List<Type>(bannersToShow.Count);

        foreach(Type bannerType in System.Enum.GetValues(typeof(Type))) {
            if(bannersToShow.Contains(bannerType))
                orderedBanners.Add(bannerType);
        }

        bannersToShow = orderedBanners;
    }

    void debuggingSystem(){
            bannersToShow.Clear();

            foreach(Type type in debugBanners) {
                bannersToShow.Add(type);
            }

            // Set before the increment below, so a debug run leaves the counter at 6 and makes
            // interstitials likely.
            playsThisSession = 5;
    }
}

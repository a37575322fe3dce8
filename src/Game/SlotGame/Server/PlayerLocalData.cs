/*
 * Keeps the player's local settings and progress counters in memory and copies each lasting one to
 * Unity's PlayerPrefs as a string, under a short key made of digits. The static constructor runs
 * once, on first use of the class, and loads every stored value. When a value is missing it falls
 * back to a fixed default, or, for the spin counters, to a random starting value that it writes
 * straight back. After that, every getter returns its in-memory field, and each persistent setter
 * updates the field and the stored string together. A few flags live only in memory and start
 * false on every launch, and the Music and Sfx setters also mute Audiomanager's audio sources.
 */
using UnityEngine;

using System;
using static Audiomanager;

namespace Game.SlotGame.Server
{
    public static class PlayerLocalData
    {


        /// <summary>
        /// These key values are what find data already saved on a device. Changing one makes old
        /// values unreachable, and reusing one lets two settings overwrite each other, so each key
        /// must stay unique and fixed.
        /// </summary>
        private const string DEVICE_ID = "0";
        private const string FIRST_TIME = "1"; //first time login parameter

        private const string NAME = "2";
        private const string EMAIL = "3";
        private const string FB_ID = "4";
        private const string PICURL = "5";
        private const string LOGIN_TYPE="6"; //we need to set the logintype so we know what to do at auto login
        private const string SFX = "7";
        private const string MUSIC = "10";
        private const string FAST_SPIN = "11";
        private const string IS_REGISTERED = "12";
        private const string IS_WEEKEND_DEAL_PURCHASED="13";
        private const string IS_FIRST_DEAL_PURCHASED = "14";
        private const string FIRST_DEAL_TIME="15";
        private const string APP_RATED = "16";

        private const string LAST_PURCHASE = "17";

        //bonuses
        private const string FIRST_ULTIMATE = "19";
        private const string SECOND_ULTIMATE = "20";
        private const string BONUS_SPIN = "22";
        private const string BONUS_SHOWN = "23";
        private const string ULTIMATE_SHOWN = "24";

        private const string THIRD_ULTIMATE = "26";


        private const string LAST_DEAL_TIME = "27";

        private const string MINE_MINI_JACKPOT_TIME = "34";
        private const string MINE_MAJ_JACKPOT_TIME = "35";
        private const string OTHER_MINI_JACKPOT_TIME = "36";
        private const string OTHER_MAJ_JACKPOT_TIME = "37";
        private const string FREESPIN_SHOWN = "38";
        private const string FREE_SPIN = "39";

        private const string FIRSTMACHINE_BONUS = "40";
        private const string FIRSTMACHINEBONUS_SHOWN = "41";
        private const string FIRSTMACHINE_ULTIMATE = "42";
        private const string FIRSTMACHINEULTIMATE_SHOWN = "43";

        private const string ATLANTISBONUS_SHOWN = "44";
        private const string ATLANTIS_BONUS = "45";
        private const string WILDSAFARIBONUS_SHOWN = "46";
        private const string WILDSAFARI_BONUS = "47";
        private const string VAMPIRE_BONUS = "48";
        private const string VAMPIREBONUS_SHOWN = "49";

        private const string GEISHA_BONUS = "50";
        private const string GEISHABONUS_SHOWN = "51";
        private const string GLADIATOR_BONUS = "52";
        private const string GLADIATORBONUS_SHOWN = "53";

        private const string PIRATE_BONUS = "54";
        private const string PIRATEBONUS_SHOWN = "55";

        private const string GOLD_BONUS = "56";
        private const string GOLDBONUS_SHOWN = "57";

        private const string JUNGLEMADNESS_BONUS = "58";
        private const string JUNGLEMADNESSBONUS_SHOWN = "59";

        private const string MAYAN_BONUS = "60";
        private const string MAYANBONUS_SHOWN = "61";

        private const string UNICORN_BONUS = "62";
        private const string UNICORNBONUS_SHOWN = "63";


        /// <summary>
        /// Each field below caches a value so reads never touch PlayerPrefs. For stored values, the
        /// matching property setter is the only place that writes both the field and its key.
        /// </summary>
        private static bool sfx;
        private static bool music;
        private static bool fastSpin;

        private static bool isRegistered;



        //this bool is used to control bankrupt situations
        private static bool isBankrupt;

        //a unique id used for deviceid check
        private static string deviceID;

        //marks the first time the app is started
        private static bool firstTime;

        //name user in player profile
        private static string name;
        //facebook id
        private static string fb_id;
        //email user in player profile
        private static string email;
        //facebook user image url
        private static string picUrl;


        //a bool for the weekend deal
        private static bool isWeekendDealActivated;

        //a bool for the weekend deal
        private static bool isWeekendDealPurchased;

        //bool for the first deal
        private static bool isFirstDealActivated;
        //bool for the first deal
        private static bool isFirstDealPurchased;

        //time the first deal is shown
        private static DateTime firstDealTime;


        //app rated boolean
        private static bool isAppRated;

        //last purchased amount
        private static long lastPurchase;

        //the first machine scatter count to trigger ulltimate bonus
        private static int firstUltimate;
        //the second machine scatter count to trigger ulltimate bonus
        private static int secondUltimate;
        //bool to determine if the bonus has been shown
        private static bool ultimateShown;

        //bonus spin - counter
        private static int bonusSpin;
        //bool to determine if the bonus has been shown
        private static bool bonusShown;

        //free spin - counter
        private static int freeSpin;
        //bool to determine if the bonus has been shown
        private static bool freespinShown;

        //bonus spin - counter
        private static int firstmachinebonusSpin;
        private static int atlantisbonusSpin;        
        //bool to determine if the bonus has been shown
        private static bool firstmachinebonusShown;
        private static bool atlantisbonusShown;
        //bool to determine if the bonus has been shown
        private static bool wildsafaribonusShown;
        //bonus spin - counter
        private static int wildsafaribonusSpin;

        private static bool geishabonusShown;
        //bonus spin - counter
        private static int geishabonusSpin;

        private static bool gladiatorbonusShown;
        //bonus spin - counter
        private static int gladiatorbonusSpin;

        private static bool piratebonusShown;
        //bonus spin - counter
        private static int piratebonusSpin;


        private static bool goldbonusShown;
        //bonus spin - counter
        private static int goldbonusSpin;

        private static bool junglemadnessbonusShown;
        //bonus spin - counter
        private static int junglemadnessbonusSpin;

        private static bool mayanbonusShown;
        //bonus spin - counter
        private static int mayanbonusSpin;
        private static bool unicornbonusShown;
        //bonus spin - counter
        private static int unicornbonusSpin;

        private static bool vampirebonusShown;
        //bonus spin - counter
        private static int vampirebonusSpin;

        //bonus spin - counter
        private static int firstmachineultimateSpin;
        //bool to determine if the bonus has been shown
        private static bool firstmachineultimateShown;

        //the third machine scatter count to trigger ulltimate bonus
        private static int thirdUltimate;

        //last dealtime - to determine when to show deal -board
        private static DateTime lastDealTime;

        /// <summary>
        /// Loaded from PlayerPrefs in the constructor and kept in step by their properties. A
        /// stored string that fails to parse leaves the field at DateTime.MinValue.
        /// </summary>
        private static DateTime mineMiniJackpotTime;
        private static DateTime mineMajJackpotTime;
        private static DateTime otherMiniJackpotTime;
        private static DateTime otherMajJackpotTime;
        //a login type enum
        private static LoginType loginType;


        /// <summary>
        /// Runs once, the first time any member of this class is used, so every load below finishes
        /// before the first property read. Booleans and times are assigned to their fields directly
        /// and are not written back. The spin counters go through their setters, so their values,
        /// random defaults included, are saved at once.
        /// </summary>
        static PlayerLocalData()
        {
            // bool.ToString() writes "True" or "False", so the stored text is lower-cased before
            // it is compared with "true". A missing key uses the given default, and any other text
            // reads as false. Example: stored "True" becomes "true" and gives true, while stored
            // "yes" gives false.
            firstTime = ((PlayerPrefs.GetString(FIRST_TIME, "true").ToLower() == "true") ? true : false);
            sfx = ((PlayerPrefs.GetString(SFX, "true").ToLower() == "true") ? true : false);
            music = ((PlayerPrefs.GetString(MUSIC, "true").ToLower() == "true") ? true : false);
            // Fast spin, registration and all the shown and purchased flags below default to false
            // when their key is missing. First time, sfx and music default to true instead.
            fastSpin = ((PlayerPrefs.GetString(FAST_SPIN, "false").ToLower() == "true") ? true : false);
            isRegistered = ((PlayerPrefs.GetString(IS_REGISTERED, "false").ToLower() == "true") ? true : false);
            
            // The shown flags for every bonus and machine load the same way, each from its own
            // key, so adding a machine means adding a key, a field, this load line and a property.
            ultimateShown = ((PlayerPrefs.GetString(ULTIMATE_SHOWN, "false").ToLower() == "true") ? true : false);
            bonusShown = ((PlayerPrefs.GetString(BONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            freespinShown = ((PlayerPrefs.GetString(FREESPIN_SHOWN, "false").ToLower() == "true") ? true : false);
            firstmachineultimateShown = ((PlayerPrefs.GetString(FIRSTMACHINEULTIMATE_SHOWN, "false").ToLower() == "true") ? true : false);
            firstmachinebonusShown = ((PlayerPrefs.GetString(FIRSTMACHINEBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            atlantisbonusShown = ((PlayerPrefs.GetString(ATLANTISBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            wildsafaribonusShown = ((PlayerPrefs.GetString(WILDSAFARIBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            geishabonusShown = ((PlayerPrefs.GetString(GEISHABONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            gladiatorbonusShown = ((PlayerPrefs.GetString(GLADIATORBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            piratebonusShown = ((PlayerPrefs.GetString(PIRATEBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            goldbonusShown = ((PlayerPrefs.GetString(GOLDBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            junglemadnessbonusShown = ((PlayerPrefs.GetString(JUNGLEMADNESSBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            mayanbonusShown = ((PlayerPrefs.GetString(MAYANBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            unicornbonusShown = ((PlayerPrefs.GetString(UNICORNBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            vampirebonusShown = ((PlayerPrefs.GetString(VAMPIREBONUS_SHOWN, "false").ToLower() == "true") ? true : false);
            isWeekendDealPurchased = ((PlayerPrefs.GetString(IS_WEEKEND_DEAL_PURCHASED, "false").ToLower() == "true") ? true : false); 
            isFirstDealPurchased = ((PlayerPrefs.GetString(IS_FIRST_DEAL_PURCHASED, "false").ToLower() == "true") ? true : false); ;
            isAppRated = ((PlayerPrefs.GetString(APP_RATED, "false").ToLower() == "true") ? true : false);
            
            // The bool result of TryParse is not checked. A missing key uses the fixed default
            // string, and a string that fails to parse leaves DateTime.MinValue in the field
            // rather than throwing.
            DateTime.TryParse(PlayerPrefs.GetString(FIRST_DEAL_TIME, "01/06/2013 12:32:07 PM"), out firstDealTime);

            DateTime.TryParse(PlayerPrefs.GetString(LAST_DEAL_TIME, "01/06/2013 12:32:07 PM"), out lastDealTime);



            // The four jackpot times load in the same way, and each falls back to the same default
            // string.
            DateTime.TryParse(PlayerPrefs.GetString(MINE_MINI_JACKPOT_TIME, "01/06/2013 12:32:07 PM"), out mineMiniJackpotTime);
            DateTime.TryParse(PlayerPrefs.GetString(MINE_MAJ_JACKPOT_TIME, "01/06/2013 12:32:07 PM"), out mineMajJackpotTime);
            DateTime.TryParse(PlayerPrefs.GetString(OTHER_MINI_JACKPOT_TIME, "01/06/2013 12:32:07 PM"), out otherMiniJackpotTime);
            DateTime.TryParse(PlayerPrefs.GetString(OTHER_MAJ_JACKPOT_TIME, "01/06/2013 12:32:07 PM"), out otherMajJackpotTime);
           

            // The bankrupt state is never read from storage, so every launch starts with it false.
            // The weekend deal and first deal activation flags are likewise never loaded and keep
            // their default of false.
            isBankrupt = false;
            // PlayerPrefs.GetString without a default returns an empty string for a missing key.
            // So device ID, picture URL, email and Facebook ID start empty, while name starts as
            // "Guest".
            deviceID = PlayerPrefs.GetString(DEVICE_ID);
            name=PlayerPrefs.GetString(NAME, "Guest");
            picUrl = PlayerPrefs.GetString(PICURL);
            email = PlayerPrefs.GetString(EMAIL);
            fb_id = PlayerPrefs.GetString(FB_ID);
            
            // long.Parse throws if the stored text is not a whole number. The same holds for every
            // int.Parse below. Because this runs in a static constructor, such an exception
            // escapes as a TypeInitializationException, and the class cannot be used for the rest
            // of the run.
            lastPurchase = long.Parse(PlayerPrefs.GetString(LAST_PURCHASE, "0"));
            // The default argument is built before GetString runs, so Random.Range is called even
            // when a value is already stored. With int bounds, Random.Range excludes the maximum,
            // which gives 0 to 9 here. Assigning through the property rather than the field writes
            // the chosen value back, so a random default is picked once per device and reused on
            // later launches.
            FirstUltimate = int.Parse(PlayerPrefs.GetString(FIRST_ULTIMATE, UnityEngine.Random.Range(0, 10).ToString()));
            // When nothing is stored yet, bonus spin starts at 20 to 29, free spin at 15 to 19,
            // first-machine bonus at 20 to 24 and first-machine ultimate at 6 to 9.
            BonusSpin = int.Parse(PlayerPrefs.GetString(BONUS_SPIN, UnityEngine.Random.Range(20, 30).ToString()));
            FreeSpin = int.Parse(PlayerPrefs.GetString(FREE_SPIN, UnityEngine.Random.Range(15, 20).ToString()));
            FirstMachineBonusSpin = int.Parse(PlayerPrefs.GetString(FIRSTMACHINE_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            FirstMachineUltimateSpin = int.Parse(PlayerPrefs.GetString(FIRSTMACHINE_ULTIMATE, UnityEngine.Random.Range(6, 10).ToString()));
            // The second and third ultimate defaults fall in 80 to 89 and 225 to 234. Every
            // per-machine bonus counter below uses 20 to 24.
            SecondUltimate = int.Parse(PlayerPrefs.GetString(SECOND_ULTIMATE, UnityEngine.Random.Range(80, 90).ToString()));
            ThirdUltimate = int.Parse(PlayerPrefs.GetString(THIRD_ULTIMATE, UnityEngine.Random.Range(225, 235).ToString()));
            // The per-machine counters are set through their properties, so each random default is
            // saved under its own key on the first launch.
            AtlantisBonusSpin = int.Parse(PlayerPrefs.GetString(ATLANTIS_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            WildSafariBonusSpin = int.Parse(PlayerPrefs.GetString(WILDSAFARI_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            VampireBonusSpin = int.Parse(PlayerPrefs.GetString(VAMPIRE_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            GeishaBonusSpin = int.Parse(PlayerPrefs.GetString(GEISHA_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            GladiatorBonusSpin = int.Parse(PlayerPrefs.GetString(GLADIATOR_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            PirateBonusSpin = int.Parse(PlayerPrefs.GetString(PIRATE_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            GoldBonusSpin = int.Parse(PlayerPrefs.GetString(GOLD_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            JungleMadnessBonusSpin = int.Parse(PlayerPrefs.GetString(JUNGLEMADNESS_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            MayanBonusSpin = int.Parse(PlayerPrefs.GetString(MAYAN_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            UnicornBonusSpin = int.Parse(PlayerPrefs.GetString(UNICORN_BONUS, UnityEngine.Random.Range(20, 25).ToString()));
            // Enum.Parse throws for a name that is not a LoginType member. The catch turns any
            // such stored text into GUEST instead of failing the whole constructor.
            try
            {
                // The stored text is the enum name written by the LoginTypeProp setter. This
                // Enum.Parse overload matches case-sensitively.
                loginType = (LoginType)Enum.Parse(typeof(LoginType),PlayerPrefs.GetString(LOGIN_TYPE,LoginType.GUEST.ToString()));
            }
            catch (Exception)
            {
                loginType = LoginType.GUEST;
            }

            // On the first launch this schedules the first deal 30 minutes from now, then saves
            // FirstTime as false, so the block does not run again on this device unless that key
            // is set back to true. TimeSpan(0, 30, 0) is 0 hours, 30 minutes and 0 seconds, so a
            // start at 10:00 local time gives 10:30.
            if (firstTime == true)
            {

                FirstDealTime = DateTime.Now.Add(new TimeSpan(0, 30, 0));
                // Because the field is cleared here, FirstTime reads false once the constructor
                // finishes, even on the launch that ran this branch.
                FirstTime = false;
            }

        }

        /// <summary>
        /// Each DateTime property follows one pattern. The getter returns the cached field, and the
        /// setter updates it and stores value.ToString() under its key, which the constructor's
        /// TryParse reads on the next launch.
        /// </summary>
        public static DateTime MineMiniJackpotTime
        {
            get
            {
                return mineMiniJackpotTime;
            }
            set
            {
                mineMiniJackpotTime = value;
                // value.ToString() formats the time in the current culture. The constructor reads it
                // back with DateTime.TryParse, so a change of device culture between saving and loading can
                // make the read fail and reset the time to DateTime.MinValue.
                PlayerPrefs.SetString(MINE_MINI_JACKPOT_TIME, value.ToString());

            }
        }

        
        /// <summary>
        /// Stored and restored in the same way as MineMiniJackpotTime, under its own key.
        /// </summary>
        public static DateTime MineMajJackpotTime
        {
            get
            {
                return mineMajJackpotTime;
            }
            set
            {
                mineMajJackpotTime = value;
                PlayerPrefs.SetString(MINE_MAJ_JACKPOT_TIME, value.ToString());

            }
        }

        public static DateTime OtherMiniJackpotTime
        {
            get
            {
                return otherMiniJackpotTime;
            }
            set
            {
                otherMiniJackpotTime = value;
                PlayerPrefs.SetString(OTHER_MINI_JACKPOT_TIME, value.ToString());
            }
        }

        public static DateTime OtherMajJackpotTime
        {
            get
            {
                return otherMajJackpotTime;
            }
            set
            {
                otherMajJackpotTime = value;
                PlayerPrefs.SetString(OTHER_MAJ_JACKPOT_TIME, value.ToString());
            }
        }


        /// <summary>
        /// Stored as text and reloaded at startup, with the same default string and parse fallback
        /// as the jackpot times.
        /// </summary>
        public static DateTime LastDealTime
        {
            get
            {
                return lastDealTime;
            }
            set
            {
                lastDealTime = value;
                PlayerPrefs.SetString(LAST_DEAL_TIME, value.ToString());
                
            }
        }

        /// <summary>
        /// Counter properties store the number as a decimal string, which the constructor reads
        /// back with int.Parse. Negative values round-trip too: "-3" parses back to -3.
        /// </summary>
        public static int ThirdUltimate
        {
            get
            {
                return thirdUltimate;
            }
            set
            {
                thirdUltimate = value;
              PlayerPrefs.SetString(THIRD_ULTIMATE, value.ToString());

            }
        }

        /// <summary>
        /// Boolean setters store "True" or "False". The constructor's lower-cased comparison is
        /// what lets these read back as true.
        /// </summary>
        public static bool BonusShown
        {
            get
            {
                return bonusShown;
            }
            set
            {
                bonusShown = value;
                PlayerPrefs.SetString(BONUS_SHOWN, value.ToString());
            }
        }

        public static bool FreeSpinShown
        {
            get
            {
                return freespinShown;
            }
            set
            {
                freespinShown = value;
                PlayerPrefs.SetString(FREESPIN_SHOWN, value.ToString());
            }
        }



        /// <summary>
        /// Setting this also fixes the value for later launches, because the constructor's random
        /// default only applies when the key is missing.
        /// </summary>
        public static int BonusSpin
        {
            get
            {
                return bonusSpin;
            }
            set
            {
                bonusSpin = value;
                PlayerPrefs.SetString(BONUS_SPIN, value.ToString());
            }
        }

        public static int FreeSpin
        {
            get
            {
                return freeSpin;
            }
            set
            {
                freeSpin = value;
                PlayerPrefs.SetString(FREE_SPIN, value.ToString());
            }
        }

        public static int FirstMachineBonusSpin
        {
            get
            {
                return firstmachinebonusSpin;
            }
            set
            {
                firstmachinebonusSpin = value;
                PlayerPrefs.SetString(FIRSTMACHINE_BONUS, value.ToString());
            }
        }

        /// <summary>
        /// Paired with FirstMachineUltimateShown; the counter and the flag are stored under
        /// separate keys and are updated independently.
        /// </summary>
        public static int FirstMachineUltimateSpin
        {
            get
            {
                return firstmachineultimateSpin;
            }
            set
            {
                firstmachineultimateSpin = value;
                PlayerPrefs.SetString(FIRSTMACHINE_ULTIMATE, value.ToString());
            }
        }

        public static bool FirstMachineUltimateShown
        {
            get
            {
                return firstmachineultimateShown;
            }
            set
            {
                firstmachineultimateShown = value;
                PlayerPrefs.SetString(FIRSTMACHINEULTIMATE_SHOWN, value.ToString());
            }
        }

        public static bool FirstMachineBonusShown
        {
            get
            {
                return firstmachinebonusShown;
            }
            set
            {
                firstmachinebonusShown = value;
                PlayerPrefs.SetString(FIRSTMACHINEBONUS_SHOWN, value.ToString());
            }
        }
        public static bool AtlantisBonusShown
        {
            get
            {
                return atlantisbonusShown;
            }
            set
            {
                atlantisbonusShown = value;
                PlayerPrefs.SetString(ATLANTISBONUS_SHOWN, value.ToString());
            }
        }
        /// <summary>
        /// The property is spelled WildSafarBonusShown while its field and key use the full name,
        /// so callers must use this spelling.
        /// </summary>
        public static bool WildSafarBonusShown
        {
            get
            {
                return wildsafaribonusShown;
            }
            set
            {
                wildsafaribonusShown = value;
                PlayerPrefs.SetString(WILDSAFARIBONUS_SHOWN, value.ToString());
            }
        }
        /// <summary>
        /// Stored under WILDSAFARI_BONUS; the constructor seeds it with 20 to 24 when that key is
        /// missing.
        /// </summary>
        public static int WildSafariBonusSpin
        {
            get
            {
                return wildsafaribonusSpin;
            }
            set
            {
                wildsafaribonusSpin = value;
                PlayerPrefs.SetString(WILDSAFARI_BONUS, value.ToString());
            }
        }

                 


        public static bool GeishaBonusShown
        {
            get
            {
                return geishabonusShown;
            }
            set
            {
                geishabonusShown = value;
                PlayerPrefs.SetString(GEISHABONUS_SHOWN, value.ToString());
            }
        }

        public static int GeishaBonusSpin
        {
            get
            {
                return geishabonusSpin;
            }
            set
            {
                geishabonusSpin = value;
                PlayerPrefs.SetString(GEISHA_BONUS, value.ToString());
            }
        }

        public static bool GladiatorBonusShown
        {
            get
            {
                return gladiatorbonusShown;
            }
            set
            {
                gladiatorbonusShown = value;
                PlayerPrefs.SetString(GLADIATORBONUS_SHOWN, value.ToString());
            }
        }

        public static int GladiatorBonusSpin
        {
            get
            {
                return gladiatorbonusSpin;
            }
            set
            {
                gladiatorbonusSpin = value;
                PlayerPrefs.SetString(GLADIATOR_BONUS, value.ToString());
            }
        }


        public static bool PirateBonusShown
        {
            get
            {
                return piratebonusShown;
            }
            set
            {
                piratebonusShown = value;
                PlayerPrefs.SetString(PIRATEBONUS_SHOWN, value.ToString());
            }
        }

        public static int PirateBonusSpin
        {
            get
            {
                return piratebonusSpin;
            }
            set
            {
                piratebonusSpin = value;
                PlayerPrefs.SetString(PIRATE_BONUS, value.ToString());
            }
        }


        public static bool GoldBonusShown
        {
            get
            {
                return goldbonusShown;
            }
            set
            {
                goldbonusShown = value;
                PlayerPrefs.SetString(GOLDBONUS_SHOWN, value.ToString());
            }
        }

        public static int GoldBonusSpin
        {
            get
            {
                return goldbonusSpin;
            }
            set
            {
                goldbonusSpin = value;
                PlayerPrefs.SetString(GOLD_BONUS, value.ToString());
            }
        }


        public static bool JungleMadnessShown
        {
            get
            {
                return junglemadnessbonusShown;
            }
            set
            {
                junglemadnessbonusShown = value;
                PlayerPrefs.SetString(JUNGLEMADNESSBONUS_SHOWN, value.ToString());
            }
        }

        public static int JungleMadnessBonusSpin
        {
            get
            {
                return junglemadnessbonusSpin;
            }
            set
            {
                junglemadnessbonusSpin = value;
                PlayerPrefs.SetString(JUNGLEMADNESS_BONUS, value.ToString());
            }
        }

        public static bool MayanBonusShown
        {
            get
            {
                return mayanbonusShown;
            }
            set
            {
                mayanbonusShown = value;
                PlayerPrefs.SetString(MAYANBONUS_SHOWN, value.ToString());
            }
        }

        public static int MayanBonusSpin
        {
            get
            {
                return mayanbonusSpin;
            }
            set
            {
                mayanbonusSpin = value;
                PlayerPrefs.SetString(MAYAN_BONUS, value.ToString());
            }
        }
                 
        public static bool UnicornBonusShown
        {
            get
            {
                return unicornbonusShown;
            }
            set
            {
                unicornbonusShown = value;
                PlayerPrefs.SetString(UNICORNBONUS_SHOWN, value.ToString());
            }
        }

        public static int UnicornBonusSpin
        {
            get
            {
                return unicornbonusSpin;
            }
            set
            {
                unicornbonusSpin = value;
                PlayerPrefs.SetString(UNICORN_BONUS, value.ToString());
            }
        }

           
        public static bool VampireBonusShown
        {
            get
            {
                return vampirebonusShown;
            }
            set
            {
                vampirebonusShown = value;
                PlayerPrefs.SetString(VAMPIREBONUS_SHOWN, value.ToString());
            }
        }

        public static int VampireBonusSpin
        {
            get
            {
                return vampirebonusSpin;
            }
            set
            {
                vampirebonusSpin = value;
                PlayerPrefs.SetString(VAMPIRE_BONUS, value.ToString());
            }
        }

        

        /// <summary>
        /// Declared apart from the other per-machine counters but stored the same way, and the
        /// constructor also sets it through this setter.
        /// </summary>
        public static int AtlantisBonusSpin
        {
            get
            {
                return atlantisbonusSpin;
            }
            set
            {
                atlantisbonusSpin = value;
                PlayerPrefs.SetString(ATLANTIS_BONUS, value.ToString());
            }
        }

                 
        public static bool UltimateShown
        {
            get
            {
                return ultimateShown;
            }
            set
            {
                ultimateShown = value;
                PlayerPrefs.SetString(ULTIMATE_SHOWN, value.ToString());

            }
        }

        

        /// <summary>
        /// Its random default of 0 to 9 is the lowest range of the three ultimate counters.
        /// </summary>
        public static int FirstUltimate
        {
            get
            {
                return firstUltimate;
            }
            set
            {
                firstUltimate = value;
                PlayerPrefs.SetString(FIRST_ULTIMATE, value.ToString());

            }
        }

        public static int SecondUltimate
        {
            get
            {
                return secondUltimate;
            }
            set
            {
                secondUltimate = value;
                PlayerPrefs.SetString(SECOND_ULTIMATE, value.ToString());
            }
        }

        public static bool IsAppRated
        {
            get
            {
                return isAppRated;
            }
            set
            {   
                isAppRated = value;
                PlayerPrefs.SetString(APP_RATED, value.ToString());
                
            }
        }
        /// <summary>
        /// Unlike the other setters, this one calls PlayerPrefs.Save. That writes every pending
        /// PlayerPrefs change to disk at once, including unsaved changes made by other setters.
        /// Other values rely on Unity saving PlayerPrefs on a normal quit.
        /// </summary>
        public static long LastPurchase
        {
            get
            {
                return lastPurchase;
            }
            set
            {
                lastPurchase = value;
                PlayerPrefs.SetString(LAST_PURCHASE, value.ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Set by the constructor on the first launch. This setter writes the key before the field,
        /// which makes no difference to the result.
        /// </summary>
        public static DateTime FirstDealTime
        {
            get
            {
                return firstDealTime;
            }
            set
            {
                PlayerPrefs.SetString(FIRST_DEAL_TIME, value.ToString());
                firstDealTime = value;
                
            }
        }

        public static bool IsFirstDealPurchased
        {
            get
            {
                return isFirstDealPurchased;
            }
            set
            {
                PlayerPrefs.SetString(IS_FIRST_DEAL_PURCHASED, value.ToString());
                isFirstDealPurchased = value;
            }
        }

        /// <summary>
        /// Not stored: the setter changes only memory, so the flag is false again after every
        /// restart.
        /// </summary>
        public static bool IsWeekendDealActivated
        {
            get
            {
                return isWeekendDealActivated;
            }
            set
            {
                isWeekendDealActivated = value;

            }
        }

        /// <summary>
        /// Like the weekend flag, this lives only in memory, unlike IsFirstDealPurchased, which has
        /// a key.
        /// </summary>
        public static bool IsFirstDealActivated
        {
            get
            {
                return isFirstDealActivated;
            }
            set
            {
                isFirstDealActivated = value;

            }
        }


        /// <summary>
        /// Purchase state, unlike activation state, survives restarts through its key.
        /// </summary>
        public static bool IsWeekendDealPurchased
        {
            get
            {
                return isWeekendDealPurchased;
            }
            set
            {

                PlayerPrefs.SetString(IS_WEEKEND_DEAL_PURCHASED, value.ToString());
                isWeekendDealPurchased = value;

            }
        }
        /// <summary>
        /// Kept only in memory; the constructor sets it to false on every launch.
        /// </summary>
        public static bool IsBankrupt
        {
            get
            {
                return isBankrupt;
            }
            set
            {
                isBankrupt = value;

            }
        }

        public static bool IsRegistered
        {
            get
            {
                return isRegistered;
            }
            set
            {
                PlayerPrefs.SetString(IS_REGISTERED, value.ToString());
                isRegistered = value;
            }
        }

        /// <summary>
        /// value.ToString() stores the enum member name, which the constructor parses back, falling
        /// back to GUEST.
        /// </summary>
        public static LoginType LoginTypeProp
        {
            get
            {
                return loginType;
            }
            set
            {
                PlayerPrefs.SetString(LOGIN_TYPE, value.ToString());
                loginType = value;
            }
        }

        /// <summary>
        /// String setters store the value unchanged, and the constructor's GetString returns it
        /// unchanged.
        /// </summary>
        public static string PicUrl
        {
            get { return picUrl; }
            set
            {
                PlayerPrefs.SetString(PICURL, value);
                picUrl = value;
            }
        }
        /// <summary>
        /// Stored as "True" or "False" and loaded with a default of false.
        /// </summary>
        public static bool FastSpin
        {
            get
            {
                return fastSpin;
            }
            set
            {
                PlayerPrefs.SetString(FAST_SPIN, value.ToString());
                fastSpin = value;
            }
        }
        //the music param stores the active value
        public static bool Music
        {
            get
            {
                return music;
            }
            // The field must be assigned before the mute line, because that line reads the Music
            // getter. In the reverse order, the music source would be muted using the old value.
            // Example: with music on, setting false stores "False", sets the field, and then mute
            // becomes true.
            set
            {
                PlayerPrefs.SetString(MUSIC, value.ToString());
                music = value;
                Audiomanager.Audio._musicAudioSource.mute = !Music;
            }
        }

        //the sfx param stores the active value
        public static bool Sfx
        {
            get
            {
                return sfx;
            }
            // Same ordering as Music: the field is set first, then both effect sources take their
            // mute state from the new value. One toggle therefore silences or restores both the
            // regular and the loud sound effects.
            set
            {
                PlayerPrefs.SetString(SFX, value.ToString());
                sfx = value;
                Audiomanager.Audio._sfxAudioSource.mute = !Sfx;
                Audiomanager.Audio._sfxLoudVolAudioSource.mute = !Sfx;
            }
        }

        //marks the first time the app is started
        public static bool FirstTime
        {
            get
            {
                return firstTime;
            }
            // The constructor sets this to false on the first launch. Setting it to true again
            // makes the next launch rerun the first-deal scheduling.
            set
            {
                PlayerPrefs.SetString(FIRST_TIME, value.ToString());
                firstTime = value;
            }
        }

        //the unique id of the device
        public static string DeviceID
        {
            get
            {
                return deviceID;
            }
            // Stores the given string directly. An empty string is stored as it is and reads back
            // the same as a missing key.
            set
            {
                PlayerPrefs.SetString(DEVICE_ID, value);
                deviceID = value;
            }
        }


        //email user in player profile
        public static string Email
        {
            get { return email; }
            // Persisted as entered; on a fresh device it starts as an empty string.
            set
            {
                PlayerPrefs.SetString(EMAIL, value);
                email = value;
            }
        }
        //facebook id for registration
        public static string Fb_id
        {
            // Stored under FB_ID and empty until something sets it.
            get { return fb_id; }
            set
            {
                PlayerPrefs.SetString(FB_ID, value);
                fb_id = value;
            }
        }


        //name user in player profile
        public static string Name
        {
            get { return name; }
            // This also replaces the "Guest" default on later launches, since the constructor only
            // falls back to "Guest" when the key is missing.
            set
            {
                PlayerPrefs.SetString(NAME, value);
                name = value;
            }
        }
    }
}

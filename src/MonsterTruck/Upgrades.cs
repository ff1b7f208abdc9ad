using UnityEngine;

namespace MonsterTruck
{
    //This class manages all the  Upgrades/BuyTruck integration logic when user clicks on the UpgradeBuyBtn and TruckBuyBtn
    //In the Game playing scene upgrade.cs gets call to check available truck quality(upgrade available)(checks if the truck is unlocked or fully upgraded-> to choose next lock truck)
    public class Upgrades
    {
        public static CarType NextLockTruck;
        //On Strt of the App, This static variable gets assign upgrades avilabile truck
        public static CarType UpgradeAvailableTruck;
        //In case all Truck are UnLock , This bool variable  know all UnLock trucks statuses-> if true -> oll trucks are fine tuned
        private static bool allTrucksUpgraded;
        //To know the type of quality geed to be enhanced
        private static UpgradeType type = UpgradeType.None;

        /// <summary>
        /// These getter and setter shapes are shared by the four properties, so one code path
        /// serves fuel, damage, score multiplier and stunt multiplier. Values passing through them
        /// include the per-truck offset of twice the enum index.
        /// </summary>
        public delegate int CarGetPropertiesDelegate(CarType x);
        //GetPropertiesDelegate will help in getting various property values

        public delegate void CarSetPropertiesDelegate(CarType x, int y);
        //SetPropertiesDelegate helps in Setting various property values

        //Wil be called on StartUp
        public static void CheckForUpgradeAvailability(TextMesh text, GameObject bar, Mesh[] barmesh, TextMesh upgradeTypeText, TextMesh costText, GameObject[] truck, GameObject truckBuyBtn, GameObject upgradeBtn, GameObject shopBtn)
        {
            CheckForUpgradeAvailableTruck();//So, To notify upgradeAvailableTruck truck
          
            if (!allTrucksUpgraded)
            {
                // The truck array is indexed by CarType value, and the target's model is shown
                // before any branch below.
                truck[(int)UpgradeAvailableTruck].SetActive(true);

                if (InitialCarProperties.GetCurCarStatus(UpgradeAvailableTruck) == "On")
                    //If upgradeAvailableTruck's status is "On" ,Means it's already bought
                { 
                    // Stored property values carry an offset of twice the truck's enum index, so
                    // the level is the stored value minus that offset. For truck index 2, a stored
                    // fuel value of 7 is level 3. Level 5 is the cap everywhere in this class.
                    int fuelLevel = InitialCarProperties.GetCurFuelCapacity(UpgradeAvailableTruck) - 2 * (int)UpgradeAvailableTruck;
                    int damageLevel = InitialCarProperties.GetCurDamageResistance(UpgradeAvailableTruck) - 2 * (int)UpgradeAvailableTruck;
                    int scoreMulLevel = InitialCarProperties.GetCurScoreMultiplier(UpgradeAvailableTruck) - 2 * (int)UpgradeAvailableTruck;
                    int stuntMulLevel = InitialCarProperties.GetCurStuntMultiplier(UpgradeAvailableTruck) - 2 * (int)UpgradeAvailableTruck;
                    int fuelCost = UpgradeCast.CarUpgradeFuelCost(UpgradeAvailableTruck, fuelLevel);
                    //spending coins on upgrades
                    int damageCost = UpgradeCast.CarUpgradeDamageResistanceCost(UpgradeAvailableTruck, damageLevel);
                    int scoreMul = UpgradeCast.CarUpgradeScoreMultplierCost(UpgradeAvailableTruck, scoreMulLevel);
                    int stuntMulti = UpgradeCast.CarUpgradeStuntMuntiplerCost(UpgradeAvailableTruck, stuntMulLevel);
                    int minCost = FindMin(fuelCost, damageCost, scoreMul, stuntMulti);
                    bool truckFullyUpgrade = false;
                    // A fully upgraded truck changes nothing here: no text, cost or bar is set.
                    if (fuelLevel == 5 && damageLevel == 5 && scoreMulLevel == 5 && stuntMulLevel == 5)
                        truckFullyUpgrade = true;

                    if (!truckFullyUpgrade)
                    {
                        // Equal costs go to the first match in the order fuel, damage, score
                        // multiplier, stunt multiplier, and a property already at level 5 is never
                        // offered. The chosen UpgradeType stays in the static field for
                        // UpgradeProperties to act on.
                        if (minCost == fuelCost && fuelLevel != 5)
                        {
                            type = UpgradeType.Fuel;
                            text.text = "Fuel Upgrade Availabile";
                            upgradeTypeText.text = "FUEL CAPACITY";
                            costText.text = "" + fuelCost;
                            DisplayBar(InitialCarProperties.GetCurFuelCapacity, bar, barmesh, upgradeBtn, truckBuyBtn, shopBtn);
                        }
                        else if (minCost == damageCost && damageLevel != 5)
                        {
                            type = UpgradeType.Damage;
                            text.text = "Damage Upgrade Availabile";
                            upgradeTypeText.text = "DAMAGE CAPACITY";
                            costText.text = "" + damageCost;
                            DisplayBar(InitialCarProperties.GetCurDamageResistance, bar, barmesh, upgradeBtn, truckBuyBtn, shopBtn);
                        }
                        else if (minCost == scoreMul && scoreMulLevel != 5)
                        {
                            type = UpgradeType.ScoreMultplier;
                            text.text = "Score Multiplier Upgrade Availabile";
                            upgradeTypeText.text = "SCORE CAPACITY";
                            costText.text = "" + scoreMul;
                            DisplayBar(InitialCarProperties.GetCurScoreMultiplier, bar, barmesh, upgradeBtn, truckBuyBtn, shopBtn);
                        }
                        else if (minCost == stuntMulti && stuntMulLevel != 5)
                        {
                            type = UpgradeType.StuntMultiplier;
                            text.text = "Stunt Multiplier Upgrade Availabile";
                            upgradeTypeText.text = "STUNT CAPACITY";
                            costText.text = "" + stuntMulti;
                            DisplayBar(InitialCarProperties.GetCurStuntMultiplier, bar, barmesh, upgradeBtn, truckBuyBtn, shopBtn);
                        }
                    }
                }
                else
                {
                    DisplayNextLockTruck(truck, text, truckBuyBtn, upgradeBtn, shopBtn);
                }
            }
            else
            {
                DisplayAllTruckUpgraded(truck, text, truckBuyBtn, upgradeBtn, shopBtn);

            }
        }

        //********************Helper function Starts *********************//




        //DisplayBar function on start
        //This function will help in getting the bar from the bar array related to upgradeAvailableTruck truck quality
        private static void DisplayBar(CarGetPropertiesDelegate getProperty, GameObject bar, Mesh[] barArray, GameObject upgradeBtn, GameObject truckBuyBtn, GameObject  shopBtn)
        {
            //Check the upgradeAvailableTruck truck
            int truckIndex = (int)UpgradeAvailableTruck;

            //Check for which quality is value 'x' using the delegates passed
            int propertyValue = getProperty(UpgradeAvailableTruck) - 2 * truckIndex;//Value of quality
            // The bar mesh is picked by level minus one, so level 1 shows barArray[0] and level 5
            // shows barArray[4]. A level of 0 or below, or one above the array length, throws
            // IndexOutOfRangeException.
            Mesh mesh = barArray[propertyValue - 1];
            bar.GetComponent<MeshFilter>().mesh = mesh;

            //Tenary disply on upgradebtn,TruckBuyBtn,ShopBtn
            upgradeBtn.SetActive(true);
            truckBuyBtn.SetActive(false);
            shopBtn.SetActive(false);
        }

        //If upgrade btn is clicked on truckShop screen or GamePauseScreen
        private static void OnPropBtnClick(CarSetPropertiesDelegate setProperty, CarGetPropertiesDelegate getProperty, int amount, GameObject bar, Mesh[] barArray, NormalGUIButton btn, Mesh fullyUpgrade, TextMesh DisplayText, GameObject upgradeBtn, GameObject truckBuyBtn, GameObject shopBtn, TextMesh totalAmount)
        {
            //Allow upgradation if enough coins are available       
            if (DataHadler.TotalCoinCollected >= amount)
            {
                // This runs before the increment below, so it sees the levels as they were before
                // this purchase.
                if (CheckForTruckFullyUpgrade(UpgradeAvailableTruck))//if truck is going to fully upgrde
                    //Google Analytic
                    //Name of the action of the user,AdditionalInfo,category of the event,value
                    DataHadler.SendToGA("Fully Upgraded", "" + UpgradeAvailableTruck, "GameOver", "" + UpgradeCast.TruckFullyUpgradeCost(UpgradeAvailableTruck));

                //Increase quality 
                setProperty(UpgradeAvailableTruck, getProperty(UpgradeAvailableTruck) + 1);

                
                //Unlock mission2Obj, some coins has been used in upgrading truck
                MissionData.Coins5000ForUpgradingTruck += amount;
                // Each mission counter gets the full amount spent, so one purchase of 300 coins
                // adds 300 to all three.
                MissionData.Coins15000ForUpgradingTruck += amount;
                MissionData.Coins25000ForUpgradingTruck += amount;

                
                //Updates the bar according to the truck
                DisplayBar(getProperty, bar, barArray,upgradeBtn,truckBuyBtn,shopBtn);
              
                // This is the level after the increment. Reaching 5 turns the button into its
                // fully upgraded state.
                int newLevel = getProperty(UpgradeAvailableTruck) - 2 * (int)UpgradeAvailableTruck;
                DisableButton(newLevel, btn, fullyUpgrade,DisplayText);

                //Decrease amount
                DataHadler.TotalCoinCollected -= amount;
                // Coins are taken only after the property was raised and the mission counters
                // updated. The label then shows the new balance.
                totalAmount.text = "" + DataHadler.TotalCoinCollected;
            }
            else
            {
                // With too few coins only the view changes: the bar and the upgrade button are
                // hidden and the shop button is shown instead.
                DisplayText.text = "Insufficient Coins";//Display insufficient coin            

                bar.SetActive(false);
                btn.gameObject.SetActive(false); //will be active only in case of unLock truck
                shopBtn.gameObject.SetActive(true);
            }
        }

        //Helper function
        private static int FindMin(int a, int b, int c, int d)
        {
            int answer = Mathf.Min(Mathf.Min(Mathf.Min(a, b), c), d);
            return answer;
        }
        
        //********************Helper function Ends *********************// 

        
        //UpgradeBtn will call this fun when it's clicked on truckShop
        public static void UpgradeProperties(GameObject bar, Mesh[] barArray, TextMesh costText, NormalGUIButton btn, Mesh fullyUpgrade, TextMesh DisplayText, GameObject upgradeBtn,GameObject truckBuyBtn,GameObject shopBtn,TextMesh totalCoin)
        {
            //Checks for which type of btn is clicked and call the function accordingly
            //In parameter pass Fun(SetProperties) to set the properties (Since all function has same functionality so only difference is the fun(the property to be set))
            //Second in parameter is Fun2(GetProperties) to get the property value of a truck->using the truck type to know the type of truck
            switch (type)
            {
                // This acts on the type picked last by CheckForUpgradeAvailability. With
                // UpgradeType.None no case runs and nothing changes.
                case UpgradeType.Fuel:
                    // The cost is read at the current level before OnPropBtnClick raises it. The
                    // cost text below is computed again afterwards, so it shows the price of the
                    // next level, or the same price again when coins were short.
                    int fuelCost = UpgradeCast.CarUpgradeFuelCost(UpgradeAvailableTruck, InitialCarProperties.GetCurFuelCapacity(UpgradeAvailableTruck)- 2*((int)UpgradeAvailableTruck));
                    OnPropBtnClick(InitialCarProperties.SetCurFuelCapacity, InitialCarProperties.GetCurFuelCapacity, fuelCost, bar, barArray, btn, fullyUpgrade,DisplayText,upgradeBtn,truckBuyBtn,shopBtn,totalCoin);                  
                    costText.text = "" + UpgradeCast.CarUpgradeFuelCost(UpgradeAvailableTruck, InitialCarProperties.GetCurFuelCapacity(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));
                    break;
                case UpgradeType.Damage:
                    int costDamage = UpgradeCast.CarUpgradeDamageResistanceCost(UpgradeAvailableTruck, InitialCarProperties.GetCurDamageResistance(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));
                    OnPropBtnClick(InitialCarProperties.SetCurDamageResistance, InitialCarProperties.GetCurDamageResistance, costDamage, bar, barArray, btn, fullyUpgrade, DisplayText, upgradeBtn, truckBuyBtn, shopBtn,totalCoin);
                    costText.text = "" + UpgradeCast.CarUpgradeDamageResistanceCost(UpgradeAvailableTruck, InitialCarProperties.GetCurDamageResistance(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));

                    break;
                case UpgradeType.ScoreMultplier:
                    int costScoreMulti = UpgradeCast.CarUpgradeScoreMultplierCost(UpgradeAvailableTruck, InitialCarProperties.GetCurScoreMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));
                    OnPropBtnClick(InitialCarProperties.SetCurScoreMultiplier, InitialCarProperties.GetCurScoreMultiplier, costScoreMulti, bar, barArray, btn, fullyUpgrade, DisplayText, upgradeBtn, truckBuyBtn, shopBtn,totalCoin);
                    costText.text = "" + UpgradeCast.CarUpgradeScoreMultplierCost(UpgradeAvailableTruck, InitialCarProperties.GetCurScoreMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));

                    break;
                case UpgradeType.StuntMultiplier:
                    int costStuntMulti = UpgradeCast.CarUpgradeStuntMuntiplerCost(UpgradeAvailableTruck, InitialCarProperties.GetCurStuntMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));
                    OnPropBtnClick(InitialCarProperties.SetCurStuntMultiplier, InitialCarProperties.GetCurStuntMultiplier, costStuntMulti, bar, barArray, btn, fullyUpgrade, DisplayText, upgradeBtn, truckBuyBtn, shopBtn,totalCoin);
                    costText.text = "" + UpgradeCast.CarUpgradeStuntMuntiplerCost(UpgradeAvailableTruck, InitialCarProperties.GetCurStuntMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck));

                    break;
            }
        }
        
        //After upgrade -> If the upgraded quality is fully upgrade(5),dsiable the upgrade btn on the truckShop screen
        //Input parameter upgradevalue
        private static void DisableButton(int pUpgradeValue, NormalGUIButton pBtn, Mesh fullyupgrade,TextMesh DisplayText)
        {
            // Only level 5 changes anything, and lower levels leave the button as it is.
            if (pUpgradeValue == 5)
            {
                // Transform.Find returns null when no child has that name, so the button needs a
                // child called "New Text" or this line throws.
                pBtn.transform.Find("New Text").gameObject.SetActive(false);
                // The fully upgraded mesh is applied both directly and as the disabled-state mesh
                // before SetDisable runs, and the collider is turned off so the button takes no
                // clicks.
                pBtn.GetComponent<MeshFilter>().mesh = fullyupgrade;
                pBtn._DisableStateMesh = fullyupgrade;

                pBtn.SetDisable(true); //Makes button state as disable
                pBtn.GetComponent<Collider>().enabled = false;
                DisplayText.text = "Fully Upgrade";
            }
        }


        
        //This function will enable the fuel button
        //On start if truck is bought, By default this fuel btn button is enable but truck bought is greater than 1,then have to enable this btn as new truck will have different quality
        public static void EnableBtn(NormalGUIButton pBtn)
        {
            // This undoes DisableButton by restoring the normal mesh, the collider and the enabled
            // state. It needs both "bar_1" and "New Text" children under the button.
            pBtn.GetComponent<MeshFilter>().mesh = pBtn._NormalStateMesh;
            pBtn.GetComponent<Collider>().enabled = true; //On start Button is not enable, below 3 lines enables it
            pBtn.SetDisable(false);
            pBtn.transform.Find("bar_1").gameObject.SetActive(true);
            pBtn.transform.Find("New Text").gameObject.SetActive(true);
        }


        //**************** Will call only upon game startup when the upgrade manager is called in the start fuction******************
        //Function will check for available truck to Buy/Upgrade, When user open the app first time                      |
        //Need to pass -> current active upgrades level is max (for all the qualites + textbox + truckModel)            |
        //                btns -> upgradeBtn,TruckBuyBtn,shopBtn                                                        |
        //Functions ->CheckForUpgradeAvailableTruck :It sends the user to the current selected truck upgradeAvailableTruck  |
        //            CheckForNextLockTruck function helps the upgrade to identify next avilabile truck for the user|
        //***************************************************************************************************************


        private static void CheckForNextLockTruck()
        {
            bool lockedTruckFound = false;
            // Indices 2 and 3 are skipped here even when locked. If no other index from 0 to 5 is
            // locked, BigRedBeast and then HammerSlam are checked by name.
            for (int i = 0; i < 6; i++)
            {
                if (InitialCarProperties.GetCurCarStatus((CarType)i) == "Off")
                {
                    if (i == 2 || i == 3)
                    {
                        continue;
                    }

                    lockedTruckFound = true;
                    UpgradeAvailableTruck = (CarType)i;
                    break;
                }
            }
            if (!lockedTruckFound )
            {
                if (InitialCarProperties.GetCurCarStatus(CarType.BigRedBeast) == "Off")
                {
                    UpgradeAvailableTruck = CarType.BigRedBeast;
                }
                else if (InitialCarProperties.GetCurCarStatus(CarType.HammerSlam) == "Off")
                {
                    UpgradeAvailableTruck = CarType.HammerSlam;
                }
                else
                {
                    // allTrucksUpgraded is private and is only ever set to true here, so once
                    // reached it stays true for the rest of the process.
                    allTrucksUpgraded = true;
                }

            }
        }

        //This function will redirect the player to the next unLock truck
        //Next unlock truck is mandatory
        private static void DisplayNextLockTruck(GameObject[] truck, TextMesh text, GameObject TruckBuyBtn, GameObject upgradeBuyBtn,GameObject shopBtn)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i == (int)UpgradeAvailableTruck)
                {
                    // Trucks at index 1 and 3 get their description but no buy button, while every
                    // other locked truck is offered with the buy button. The upgrade and shop
                    // buttons are hidden in both cases.
                    if (i == 1 || i == 3)
                    {
                        UpgradeAvailableTruck = (CarType)i;
                        dispalyTruckQuality(UpgradeAvailableTruck, text);
                        //Tenary display
                        TruckBuyBtn.SetActive(false);
                        upgradeBuyBtn.SetActive(false);
                        shopBtn.SetActive(false);
                    }
                    else
                    {
                        dispalyTruckQuality(UpgradeAvailableTruck, text);
                        truck[i].SetActive(true);
                        TruckBuyBtn.SetActive(true);
                        //Tenary display
                        upgradeBuyBtn.SetActive(false);
                        shopBtn.SetActive(false);
                    }
                }
                else
                {
                    // Every truck model except the target is hidden, so the truck array needs at
                    // least six entries.
                    truck[i].SetActive(false);
                }
            }
        }

        //Displays the quality of the truck on the bottom right of the truck
        private static void dispalyTruckQuality(CarType type, TextMesh text)
        {
            // A truck without a case here leaves the text as it was.
            switch (type)
            {
                case CarType.BigRedBeast:
                      text.text = "Coin multiplier is always free for this Truck";
                      break;
                case CarType.WhiteRhino:
                    text.text = "This will Start with Boost always";

                    break;
                case CarType.GreenNinja:
                    text.text = "Coin multiplier is always free for this Truck";
                    break;
                case CarType.BluePet:
                    text.text = "COMPLETE 10 MISSIONS TO UNLOCK THIS  TRUCK";
                    break;
                case CarType.HammerSlam:

                    text.text = "COMPLETE 20 MISSIONS TO UNLOCK THIS  TRUCK";
                    break;
            }
        }


        //>Start function call
        private static void CheckForUpgradeAvailableTruck()
        {
            int fuelLevel = InitialCarProperties.GetCurFuelCapacity(InitialCarProperties.CarOnScreen) - 2 * ((int)InitialCarProperties.CarOnScreen);
            int damageLevel = InitialCarProperties.GetCurDamageResistance(InitialCarProperties.CarOnScreen) - 2 * ((int)InitialCarProperties.CarOnScreen);
            int scoreMulLevel = InitialCarProperties.GetCurScoreMultiplier(InitialCarProperties.CarOnScreen) - 2 * ((int)InitialCarProperties.CarOnScreen);
            int stuntMulLevel = InitialCarProperties.GetCurStuntMultiplier(InitialCarProperties.CarOnScreen) - 2 * ((int)InitialCarProperties.CarOnScreen);
            // If the truck on screen still has any level below 5, it stays the target. Otherwise
            // the first owned truck by index that is not fully upgraded is chosen, and only when
            // none is left does the search move on to locked trucks.
            bool upgradableTruckFound = false;
            if (fuelLevel == 5 && damageLevel == 5 && scoreMulLevel == 5 && stuntMulLevel == 5)// check for truck is fully Upgrade or not
            {
                for (int i = 0; i < 6; i++) // Check other truck
                {
                    if (InitialCarProperties.GetCurCarStatus((CarType)i) == "On") // check for the truck "ON"
                    {
                        int fuelLevel1 = InitialCarProperties.GetCurFuelCapacity((CarType)i) - 2 * i;
                        int damageLevel1 = InitialCarProperties.GetCurDamageResistance((CarType)i) - 2 * i;
                        int scoreMulLevel1 = InitialCarProperties.GetCurScoreMultiplier((CarType)i) - 2 * i;                        
                        int stuntMulLevel1 = InitialCarProperties.GetCurStuntMultiplier((CarType)i) - 2 * i;
                        if (fuelLevel1 == 5 && damageLevel1 == 5 && scoreMulLevel1 == 5 && stuntMulLevel1 == 5)//check for truck is fully upgraded or not
                        {

                            continue;
                        }

                        upgradableTruckFound = true;
                        UpgradeAvailableTruck = (CarType)i;
                        break;
                    }
                }
                if (!upgradableTruckFound)
                {
                    CheckForNextLockTruck();
                }

            }
            else
            {
                UpgradeAvailableTruck = InitialCarProperties.CarOnScreen;

            }
        }
        //*************************************************************************

        //This function  gets call when user clicks on the buy truck btn
        public static void BuyTruck(TextMesh DisplayText, GameObject upgradeBtn, GameObject truckBuyBtn, GameObject shopBtn,TextMesh totalCoin)
        {
            // Every truck costs the same fixed 100 coins.
            int price = 100;
            if (DataHadler.TotalCoinCollected >= price)
            {
                //GA for the buy of the truck
                DataHadler.SendToGA("Buy Trucks", "" + UpgradeAvailableTruck, "GameOver", "" + price);
                DataHadler.TotalCoinCollected -= price;
                totalCoin.text = "" + DataHadler.TotalCoinCollected ;
                InitialCarProperties.SetCurCarStatus(UpgradeAvailableTruck, "On");//Set new truck On->changes all the properties of the next truck from 2 to 0
                DisplayText.text = "Purchased";
                truckBuyBtn.SetActive(false);

            }
            else
            {
                // Too few coins hides both purchase buttons and offers the shop instead.
                DisplayText.text = "Insufficient Coins";
                truckBuyBtn.SetActive(false);//Disable truckBuyBtn
                upgradeBtn.SetActive(false);//Disable upgradeBuyBtn               
                shopBtn.gameObject.SetActive(true);//PUrchase or Buy more Coin using real money

            }
        }

        //If allTrucksUpgraded qualities are upgradedd -> No more truck to Buy/Upgrade
        private static void DisplayAllTruckUpgraded(GameObject[] truck, TextMesh text, GameObject TruckBuyBtn, GameObject upgradeBuyBtn,GameObject shopBtn)
        {
            // The text and buttons are set inside the loop, so with an empty truck array they are
            // left unchanged.
            for (int i = 0; i < truck.Length; i++)
            {
                truck[i].SetActive(false);
                text.text = "All Trucks Are Upgraded";
                TruckBuyBtn.SetActive(false); //Will be Active only in case of unlock truck
                upgradeBuyBtn.SetActive(false);//Will be Actice only in case fine tuning
                shopBtn.SetActive(false);
            }
        }



        // if truck is going to fully Upgrade : then this function returns "True"
        public static bool CheckForTruckFullyUpgrade(CarType UpgradeAvailableTruck)
        {
            // The parameter hides the static field of the same name, so any truck can be checked.
            // This returns true only when all four levels are 5.
            int fuelLevel = InitialCarProperties.GetCurFuelCapacity(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck);
            int damageLevel = InitialCarProperties.GetCurDamageResistance(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck);
            int scoreMulLevel = InitialCarProperties.GetCurScoreMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck);            
            int stuntMulLevel = InitialCarProperties.GetCurStuntMultiplier(UpgradeAvailableTruck) - 2 * ((int)UpgradeAvailableTruck);
            bool check = false;
            if (fuelLevel == 5 && damageLevel == 5 && scoreMulLevel == 5 && stuntMulLevel == 5)//check for truck is fully Upgrade or not
            {
                check = true; // going to "Fully upgrade"
            }

            return check; // False -> not going to "Fully upgrade"

        }

    }
}

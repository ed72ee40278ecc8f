/*
 * Runs the car shop, where the player pages through three cars each for the red and blue side,
 * buys them with coins and picks one to drive. Coins, the selected cars and the owned cars live in
 * PlayerPrefs and are rewritten on every purchase, selection or reward, and RedCarController reads
 * selectedCarRed in its Start. Paging only changes which car is shown, and changeUICar then
 * decides between Buy and Select for it. A finished rewarded video adds 10 coins and starts a
 * 2-minute cooldown that checkEnoughTime counts down every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class ShopManager : MonoBehaviour
{
    public Text coin, priceRed, priceBlue, textTime;
    public GameObject carRed, carBlue;
    /// <summary>
    /// Car numbers run from 1 to 3; selected is the saved choice, current is the car on display.
    /// </summary>
    int selectedCarRed, selectedCarBlue;
    /// <summary>
    /// Ownership code starting at 100 with car 1 owned: the tens digit marks car 2 and the ones
    /// digit car 3, so 110 means cars 1 and 2, and 111 all three.
    /// </summary>
    int unlockCarRed, unlockCarBlue;
    int currentCarRed, currentCarBlue;

    public GameObject btnBuyCarRed, btnBuyCarBlue, btnSelectCarRed, btnSelectCarBlue;
    int currentCoin;
    /// <summary>
    /// Cooldown in minutes between rewarded videos.
    /// </summary>
    long delaytime = 2;
    /// <summary>
    /// The price of car n is pricelist[n - 1]: 250, 350 and 500.
    /// </summary>
    int[] pricelist = {250, 350, 500};
    void Start()
    {
        currentCoin = PlayerPrefs.GetInt("coin", 0);
        coin.text = currentCoin.ToString();
        selectedCarRed = PlayerPrefs.GetInt("selectedCarRed", 1);
        selectedCarBlue = PlayerPrefs.GetInt("selectedCarBlue", 1);
        unlockCarRed = PlayerPrefs.GetInt("unlockCarRed", 100);
        unlockCarBlue = PlayerPrefs.GetInt("unlockCarBlue", 100);

        currentCarRed = selectedCarRed;
        currentCarBlue = selectedCarBlue;
        // initCar runs 0.1 s later, so until then the cars and the buy and select buttons keep
        // their scene state.
        Invoke("initCar", 0.1f);
    }
    void initCar() {
        carRed.GetComponent<CarAnimation>().setCar(currentCarRed);
        carRed.GetComponent<CarAnimation>().ChangeCar();
        carBlue.GetComponent<CarAnimation>().setCar(currentCarBlue);
        carBlue.GetComponent<CarAnimation>().ChangeCar();

        changeUICarRed();
        changeUICarBlue();
    }
    void Update()
    {
        // Called every frame so the countdown label keeps ticking.
        checkEnoughTime();
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }
    public void OnClickExit() {
        SceneManager.LoadScene("Menu");
    }

    public void OnClickNextCarRed() {
        currentCarRed++;
        // Wraps 3 to 1 here and 1 to 3 in the Back handlers, so paging loops through all three
        // cars.
        if(currentCarRed > 3) {
            currentCarRed = 1;
        }
        changeCar(carRed, currentCarRed);
        priceRed.text = pricelist[currentCarRed - 1].ToString();
        changeUICarRed();
    }
    public void OnClickBackCarRed() {
        currentCarRed--;
        if(currentCarRed < 1) {
            currentCarRed = 3;
        }
        changeCar(carRed, currentCarRed);
        priceRed.text = pricelist[currentCarRed - 1].ToString();
        changeUICarRed();
    }
    public void OnClickNextCarBlue() {
        currentCarBlue++;
        if(currentCarBlue > 3) {
            currentCarBlue = 1;
        }
        
        changeCar(carBlue, currentCarBlue);
        priceBlue.text = pricelist[currentCarBlue - 1].ToString();
        changeUICarBlue();
    }
    public void OnClickBackCarBlue() {
        currentCarBlue--;
        if(currentCarBlue < 1) {
            currentCarBlue = 3;
        }
        
        changeCar(carBlue, currentCarBlue);
        priceBlue.text = pricelist[currentCarBlue - 1].ToString();
        changeUICarBlue();
    }

    void changeCar(GameObject car, int currentCar) {

        // Restarts the ChoiseCar state from its beginning on any layer with IsIn false, then
        // passes the new car number to CarAnimation.
        car.GetComponent<Animator>().SetBool("IsIn", false);
        car.GetComponent<Animator>().Play("ChoiseCar", -1, 0);
        car.GetComponent<CarAnimation>().setCar(currentCar);
    }

    void changeUICarRed() {
        switch(currentCarRed)
        {
        case 1:
            // Car 1 counts as owned under all four codes 100, 101, 110 and 111; cars 2 and 3 test
            // only their own digit.
            if(unlockCarRed == 100 || unlockCarRed == 101 || unlockCarRed == 110 || unlockCarRed == 111) {
                btnBuyCarRed.SetActive(false);
                btnSelectCarRed.SetActive(true);
            } else {
                btnBuyCarRed.SetActive(true);
                btnSelectCarRed.SetActive(false);
            }
            break;
        case 2:
            if(unlockCarRed == 110 || unlockCarRed == 111 ) {
                btnBuyCarRed.SetActive(false);
                btnSelectCarRed.SetActive(true);
            } else {
                btnBuyCarRed.SetActive(true);
                btnSelectCarRed.SetActive(false);
            }
            break;
        case 3:
            if(unlockCarRed == 101 || unlockCarRed == 111) {
                btnBuyCarRed.SetActive(false);
                btnSelectCarRed.SetActive(true);
            } else {
                btnBuyCarRed.SetActive(true);
                btnSelectCarRed.SetActive(false);
            }
            break;
       
        }

        // Select stays visible but greyed out for the car already saved as selected.
        if(selectedCarRed == currentCarRed)
        {
            btnSelectCarRed.GetComponent<Button>().interactable = false;
        } 
        else
        {
            btnSelectCarRed.GetComponent<Button>().interactable = true;
        }
    }
    void changeUICarBlue() {
        switch(currentCarBlue)
        {
        case 1:
            if(unlockCarBlue == 100 || unlockCarBlue == 101 || unlockCarBlue == 110 || unlockCarBlue == 111) {
                btnBuyCarBlue.SetActive(false);
                btnSelectCarBlue.SetActive(true);
            } else {
                btnBuyCarBlue.SetActive(true);
                btnSelectCarBlue.SetActive(false);
            }
            break;
        case 2:
            if(unlockCarBlue == 110 || unlockCarBlue == 111 ) {
                btnBuyCarBlue.SetActive(false);
                btnSelectCarBlue.SetActive(true);
            } else {
                btnBuyCarBlue.SetActive(true);
                btnSelectCarBlue.SetActive(false);
            }
            break;
        case 3:
            if(unlockCarBlue == 101 || unlockCarBlue == 111) {
                btnBuyCarBlue.SetActive(false);
                btnSelectCarBlue.SetActive(true);
            } else {
                btnBuyCarBlue.SetActive(true);
                btnSelectCarBlue.SetActive(false);
            }
            break;
       
        }

        if(selectedCarBlue == currentCarBlue)
        {
            btnSelectCarBlue.GetComponent<Button>().interactable = false;
        } 
        else
        {
            btnSelectCarBlue.GetComponent<Button>().interactable = true;
        }
    }

    public void OnClickBuyCarRed() {
        
        // Example: 400 coins on car 2, priced 350, turn the code 100 into 110 and leave 50 coins.
        if(currentCoin >= pricelist[currentCarRed - 1]) {
            if(currentCarRed == 2){
                unlockCarRed = unlockCarRed + 10;
            }else if(currentCarRed == 3){
                unlockCarRed = unlockCarRed + 1;
            }
            PlayerPrefs.SetInt("unlockCarRed", unlockCarRed);

            changeUICarRed();
            // currentCarRed has not changed since the check, so the amount charged equals the
            // amount checked.
            currentCoin = currentCoin - pricelist[currentCarRed - 1];
            PlayerPrefs.SetInt("coin", currentCoin);
            coin.text = currentCoin.ToString();
        } else {
            notenoughMoney();
        }
        
    }
    public void OnClickBuyCarBlue() {
        if(currentCoin >= pricelist[currentCarBlue - 1]) {
            if(currentCarBlue == 2){
                unlockCarBlue = unlockCarBlue + 10;
            }else if(currentCarBlue == 3){
                unlockCarBlue = unlockCarBlue + 1;
            }
            PlayerPrefs.SetInt("unlockCarBlue", unlockCarBlue);

            changeUICarBlue();
            currentCoin = currentCoin - pricelist[currentCarBlue - 1];
            PlayerPrefs.SetInt("coin", currentCoin);
            coin.text = currentCoin.ToString();
        } else {
            notenoughMoney();
        }
    }
    /// <summary>
    /// Restarts the coin label's notenoughMoney animation; HandleShowResult also plays it after a
    /// reward.
    /// </summary>
    public void notenoughMoney() {
        coin.GetComponent<Animator>().Play("notenoughMoney", -1, 0);
    }


    public void OnClickSelectCarRed() {
        selectedCarRed = currentCarRed;
        PlayerPrefs.SetInt("selectedCarRed", selectedCarRed);
        changeUICarRed();
    }
    public void OnClickSelectCarBlue() {
        selectedCarBlue = currentCarBlue;
        PlayerPrefs.SetInt("selectedCarBlue", selectedCarBlue);
        changeUICarBlue();
    }
    //------------------------------------VIDEO--------------------------------//
    public void OnClickVideo() {
        ShowRewardedAd();
    }

    public void ShowRewardedAd() {
        // The cooldown is checked before ad readiness, so during the countdown the toast asks the
        // player to wait even when no ad is loaded.
        if(checkEnoughTime())
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }else{
                StaticInterop.showToast("Cannot load Video. Try later!");
            }
        }else{
            StaticInterop.showToast("Please wait for countdown clock.");
        }
        
    }

    /// <summary>
    /// Only a finished video stores the time and pays; a skip or failure shows a toast and leaves
    /// the cooldown as it was, so the player can retry at once.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                
                PlayerPrefs.SetString("lastTime" , System.DateTime.Now.ToFileTimeUtc().ToString());
                // Coins are re-read from PlayerPrefs, which every purchase keeps equal to
                // currentCoin, then 10 are added and written back to both.
                int coinplayer = PlayerPrefs.GetInt("coin");
                coinplayer = coinplayer + 10;
                PlayerPrefs.SetInt("coin", coinplayer);
                currentCoin = coinplayer;
                coin.text = coinplayer.ToString();
                notenoughMoney();
                break;
            case ShowResult.Skipped:
                StaticInterop.showToast("You must watch full video to get coin.");
                break;
            case ShowResult.Failed:
                StaticInterop.showToast("You must watch full video to get coin");
                break;
        }
    }
    private bool checkEnoughTime()
    {
        long now = System.DateTime.Now.ToFileTimeUtc();
        // A missing lastTime parses as 0, which makes the difference far larger than the cooldown,
        // so a first video is allowed.
        long last = long.Parse(PlayerPrefs.GetString("lastTime" , "0"));
        // FILETIME ticks are 100 ns, the same unit as TimeSpan's ticks.
        long cooldown = delaytime*System.TimeSpan.TicksPerMinute;
        long diff = now - last;
        if(diff > cooldown ){
            // When ready, the label shows the reward, $10, instead of a countdown.
            textTime.text = "$" + 10;
            return true;
        }
        // Example: 45 s after the last reward, 75 s remain, that is 1 minute and 15 s, shown as
        // 01:15; with 5 s left over it shows 01:05.
        long remaining = cooldown - diff;
        long minutes = remaining/System.TimeSpan.TicksPerMinute;
        long leftover = remaining%System.TimeSpan.TicksPerMinute;
        // Pads single-digit seconds.
        if( leftover < (10*System.TimeSpan.TicksPerSecond))
        {
            textTime.text = "0" + minutes + ":0" + leftover/System.TimeSpan.TicksPerSecond;
        }else{
            textTime.text = "0" + minutes + ":" + leftover/System.TimeSpan.TicksPerSecond;
        }
        
        return false;
    }
}

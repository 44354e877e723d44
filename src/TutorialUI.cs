/*
 * Runs a step-by-step tutorial. Each step method fills INSTRUCTIONS and ColoredTextWords and may
 * toggle help arrows, buttons or game systems, and TypeLetters then types that text onto the
 * screen. NextButton and BackButton choose the step from STEPS through TutUpdate and leave STEPS
 * one past the case being shown, so the method named StepN, Step11 onward included, is on screen
 * while STEPS equals N. Update watches selections and driver counts for the current STEPS and
 * calls NextButton itself when a step's goal is met, using the once flag as a gate. myStart begins
 * the sequence at the welcome text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    /// <summary>
    /// Supplies hud.player, whose SelectedDriver, SelectedClient and Drivers the Update checks
    /// read, and Nextbutton, which some steps show or hide.
    /// </summary>
    public HUDManager hud;
    /// <summary>
    /// Arrows is indexed at fixed positions from 1 to 19, so it needs at least 20 entries.
    /// </summary>
    public HelpArrows Help;

    public BasePlayer Player;

    public Text TypedText;
    public Text ColoredText;
    public Text nextbuttonText;

    public Button BButton;
    /// <summary>
    /// Current is the colour read this frame and Next is the colour being eased toward; swich
    /// decides whether green next heads to yellow (1) or to red (2).
    /// </summary>
    private Color Current;
    private Color Next;

    /// <summary>
    /// myStart sets this to -2, and after each NextButton it sits one past the TutUpdate case whose
    /// text is shown.
    /// </summary>
    public int STEPS = 0;

    /// <summary>
    /// Values of STEPS that other scripts wait for; CLICKN is STEPS while StepZero's "RIGHT CLICK"
    /// text shows.
    /// </summary>
    public static class TS
    {
        public const int CLICKN = 0;
    }

    /// <summary>
    /// Filled by the active step method and typed one character at a time by TypeLetters;
    /// ColoredTextWords appears in full after the typing ends and also selects fixed colours in
    /// ColoredTextFunc.
    /// </summary>
    public string INSTRUCTIONS;
	public string ColoredTextWords;
    private int swich = 1;
    public int charCount = 0;

    public float timer = 0;

    /// <summary>
    /// Update consumes this flag: while once is false it advances one step, clears the flag and
    /// sets once, so a second right click does nothing until once is cleared again.
    /// </summary>
    public bool rightClickCheck = false;

    /// <summary>
    /// Update flips this gate in a fixed order: it is set by the right click, cleared at STEPS 2,
    /// set at 7, cleared at 11, set at 14, cleared at 16, set at 17 and cleared at 18. Each gated
    /// check expects the value the previous one left, so changing one toggle stalls the checks
    /// after it.
    /// </summary>
    public bool once = false;

    /// <summary>
    /// False while TypeLetters is typing; the arrow check for STEPS 5, 9 and 13 waits for it to
    /// become true.
    /// </summary>
    public bool Finished = true;

    public bool ArrowOn = false;
    /// <summary>
    /// Each frame runs only the blocks whose STEPS matches, and a NextButton call changes STEPS at
    /// once, so blocks further down see the new value in the same frame.
    /// </summary>
    private void Update()
    {
        ColoredText.color = ColoredTextFunc();

        if (!once)
        {
            if (rightClickCheck)
            {
                NextButton();
                rightClickCheck = false;

                this.once = true;
            }
        }

        // At STEPS 2, StepTwo asks for three RESOURCE drivers, and arrow 3 appears as soon as any
        // driver is selected.
        if(STEPS == 2)
        {
            if(hud.player.SelectedDriver)
            {
                Help.Arrows[3].SetActive(true);
            }
        }
        if (STEPS == 2)
        {
           
            int count = 0;
            // Counts the player's drivers that carry a ResourceDriver; the step advances only when
            // the count is exactly 3 and once was set by the right click.
            for (int i = 0; i < hud.player.Drivers.Count; ++i)
            {
                if (hud.player.Drivers[i].GetComponent<ResourceDriver>())
                {
                    count += 1;
                }
            }

            if (once)
            {
                if(count == 3)
                {
                    Help.Arrows[3].SetActive(false);
                    this.ArrowOn = false;
                    NextButton();
                    once = false;
                }
            }
        }
        // STEPS 8, 12 and 17 share one pattern: arrow 13 shows while a driver is selected, and
        // once the selected driver of the required type (AttackDriver, DefenseDriver or
        // BadCopDriver) has a Target, the arrow hides and the tutorial advances.
        if (STEPS == 8)
        {
            if (hud.player.SelectedDriver)
            {
                Help.Arrows[13].SetActive(true);
                if (hud.player.SelectedDriver.GetComponent<AttackDriver>())
                {
                    if(hud.player.SelectedDriver.GetComponent<AttackDriver>().Target != null)
                    {
                        Help.Arrows[13].SetActive(false);
                        NextButton();
                    }
                }
            }
        }
        if (STEPS == 12)
        {
            if (hud.player.SelectedDriver)
            {
                Help.Arrows[13].SetActive(true);
                if (hud.player.SelectedDriver.GetComponent<DefenseDriver>())
                {
                    if (hud.player.SelectedDriver.GetComponent<DefenseDriver>().Target != null)
                    {
                        Help.Arrows[13].SetActive(false);
                        NextButton();
                    }
                }
            }
        }
        if (STEPS == 17)
        {
            if (hud.player.SelectedDriver)
            {
                Help.Arrows[13].SetActive(true);
                if (hud.player.SelectedDriver.GetComponent<BadCopDriver>())
                {
                    if (hud.player.SelectedDriver.GetComponent<BadCopDriver>().Target != null)
                    {
                        Help.Arrows[13].SetActive(false);
                        NextButton();
                        // Sets the gate that the STEPS 18 client check below requires.
                        once = true;
                    }
                }
            }
        }
            // StepSeven advances at exactly two AttackDriver drivers while once is false; because
            // this block runs after the STEPS 8 check, that step's check starts on the next frame.
            if (STEPS == 7)
        {

            int count = 0;
            for (int i = 0; i < hud.player.Drivers.Count; ++i)
            {
                if (hud.player.Drivers[i].GetComponent<AttackDriver>())
                {
                    count += 1;
                }
            }

            if (!once)
            {
                if (count == 2)
                {
                    Help.Arrows[4].SetActive(false);
                    this.ArrowOn = false;
                    NextButton();
                    once = true;
                }
            }
        }
        // Step11 uses the same count for DefenseDriver, but this gate needs once to be true, as
        // left by STEPS 7, and then clears it.
        if (STEPS == 11)
        {

            int count = 0;
            for (int i = 0; i < hud.player.Drivers.Count; ++i)
            {
                if (hud.player.Drivers[i].GetComponent<DefenseDriver>())
                {
                    count += 1;
                }
            }

            if (once)
            {
                if (count == 2)
                {
                    Help.Arrows[5].SetActive(false);
                    this.ArrowOn = false;
                    NextButton();
                    once = false;
                }
            }
        }


        // The blocks for STEPS 20 and 21 only switch arrows on and never call NextButton.
        if (STEPS == 20)
        {
            if (hud.player.SelectedDriver)
            {
                Help.Arrows[15].SetActive(true);
                
            }
        }
        if (STEPS == 21)
        {
            if (hud.player.SelectedClient)
            {
                if (hud.player.SelectedClient.GetComponent<SafeHouse>())
                {
                    Help.Arrows[18].SetActive(true);
                }
            }
        }

        // At STEPS 16 (INSPECT) and 18 (RAID), selecting any client advances, provided once was
        // left true by the STEPS 14 or STEPS 17 check.
        if (hud.player.SelectedClient)
        {
            if (STEPS == 16|| STEPS == 18)
            {
                if (once)
                {
                    NextButton();
                    once = false;
                }
            }
        }
        // At STEPS 14, selecting any BadCopDriver advances, and setting once arms the STEPS 16
        // client check.
        if (hud.player.SelectedDriver)
        {
        if (hud.player.SelectedDriver.GetComponent<BadCopDriver>())
        {
            if (STEPS == 14)
            {
                if (!once)
                {
                    NextButton();
                    once = true;
                }
            }
        }
        }
        // StepThree advances on a client selection only while arrow 2 is inactive; arrow 1 is
        // switched on first, so it is already showing while StepFour's text types.
        if (STEPS == 3)
        {
            if (hud.player.SelectedClient)
            {
                if (!Help.Arrows[2].activeInHierarchy)
                {
                    Help.Arrows[1].SetActive(true);

                    NextButton();
                }
            }
        }

        // For StepFive, StepNine and Step13, arrow 16 shows once the text has finished typing,
        // unless arrow 14 is active.
        if (STEPS == 5 || STEPS == 9 || STEPS == 13)
        {
            if (Finished)
            {
                if (!Help.Arrows[14].activeInHierarchy)
                {
                    Help.Arrows[16].SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// TypeLetters types whatever INSTRUCTIONS currently holds, so TutUpdate must fill it before
    /// this call.
    /// </summary>
    private void Step(int step)
    {
        
        StartCoroutine(TypeLetters(step));
    }


    /// <summary>
    /// Eases ColoredText 5% of the way toward Next on each call. From green it heads alternately to
    /// yellow and red, and from red or yellow it returns to green; for example, red (1,0,0) easing
    /// toward green gives (0.95,0.05,0) after one call. The words RESOURCE, ATTACK and DEFENSE
    /// replace the result with solid green, red and blue, and alpha is always forced to 1.
    /// </summary>
    private Color ColoredTextFunc()
    {
        this.Current = ColoredText.color;
        // Unity compares Colors with a small tolerance, so the eased colour eventually counts as
        // reaching its target; any other colour keeps the previous Next.
        if (this.Current == Color.green && this.swich == 1)
        {
            this.Next = Color.yellow;
            this.swich = 2;
        }
        else if (this.Current == Color.green && this.swich == 2)
        {
            this.swich = 1;
            this.Next = Color.red;
        }
        else if (this.Current == Color.red || this.Current == Color.yellow)
        {
            this.Next = Color.green;
        }

        Color turned = Color.Lerp(this.Current, this.Next, 0.05f);



        if(ColoredTextWords == "RESOURCE")
        {
            turned = Color.green;
        }

        if (ColoredTextWords == "ATTACK")
        {
            turned = Color.red;
        }

        if (ColoredTextWords == "DEFENSE")
        {
            turned = Color.blue;
        }

        turned.a = 1;
        return turned;
    }

    /// <summary>
    /// With STEPS at -2, the first NextButton shows StepNegOne and leaves STEPS at -1.
    /// </summary>
    public void myStart()
    {
       

        this.Finished = true;
        this.STEPS = -2;

        NextButton();
    }
    public void NextButton()
    {
        // Stopping the running typer first keeps two coroutines from writing into TypedText at the
        // same time.
        StopAllCoroutines();
        // The order matters: TutUpdate fills the text for the current STEPS, Step starts typing
        // it, and only then does STEPS move on, so from 2 it shows StepThree and leaves STEPS at
        // 3.
        TutUpdate();
        Step(STEPS);
        this.STEPS += 1;
    }
    /// <summary>
    /// Steps back past the step on screen, then leaves STEPS one past the step shown, as
    /// NextButton does: from STEPS 5 (case 4 showing) it runs case 3 and leaves STEPS at 4.
    /// </summary>
    public void BackButton()
    {
        StopAllCoroutines();
        // From STEPS -1 this reaches -3, which TutUpdate ignores, so the welcome text is retyped
        // and STEPS becomes -2; going back also reruns the earlier step's side effects, such as
        // StepThree's StartOne.
        this.STEPS -= 2;
        TutUpdate();
        Step(STEPS);
        this.STEPS += 1;
    }
    IEnumerator TypeLetters(int v)
    {
        // Both texts are cleared, so the coloured words appear only after the typing ends.
        TypedText.text = "";
        ColoredText.text = "";

        Finished = false;

        // Typing takes 0.025 s per character plus 1.25 s for each '!', so "Great!" alone takes 5 x
        // 0.025 + 1.25 = 1.375 s.
        charCount = this.INSTRUCTIONS.Length;
        for (int i = 0; i < charCount; ++i)
        {


            TypedText.text += this.INSTRUCTIONS[i];

            if(this.INSTRUCTIONS[i] == '!')
            {
                yield return new WaitForSeconds(1.25f);
            }
            else
            {
                yield return new WaitForSeconds(0.025f);
            }

        }


       
            ColoredText.text += this.ColoredTextWords;

        // Skipped when NextButton or BackButton stops the coroutine partway; the next TypeLetters
        // run sets Finished again.
        Finished = true;
    }
    /// <summary>
    /// Starts a timer on every spot of the client; client must be a valid index into AllClients.
    /// </summary>
    public void StartOne(int client, float time)
    {
        // (int)time truncates, so 3.0f gives 3 and 2.9f would give 2.
        int count = Manager.Instance.AllClients[client].spots;
        for (int i = 0; i < count; ++i)
        {
            Manager.Instance.AllClients[client].TimerStart(i, (int)time);
        }
    }

    private void StepNegOne()
    {
        nextbuttonText.text = "BEGIN";
        // The back button's object is hidden on the welcome screen, while later steps toggle only
        // its Button component.
        BButton.gameObject.SetActive(false);
        this.INSTRUCTIONS = "Welcome to the Bake Sale. Listen, we dont have much time!\nIf we don't Take Over this city, then we wont win the Bake Sale!";
        this.ColoredTextWords = "BEGIN";
    }
    private void StepZero()
    {
        //Control The Camera
        nextbuttonText.text = "NEXT";
        BButton.enabled = false;
        this.INSTRUCTIONS = "Toggle controlling your camera by RIGHT CLICKING";
        this.ColoredTextWords = "RIGHT CLICK";
    }
    private void StepOne()
    {
        //Control The Camera

        BButton.enabled = true;
        this.INSTRUCTIONS = "Move with WASD and Q/E to go up/down";
        this.ColoredTextWords = "NEXT";
    }
    private void StepTwo()
    {
        //Highlight driver
        ArrowOn = true;
        this.INSTRUCTIONS = "The Cars with the Arrows are Traffic. Click on a Traffic Driver";
        this.INSTRUCTIONS += "\nMake 3 RESOURCE Drivers";
        this.ColoredTextWords = "RESOURCE";

    }
    private void StepThree()
    {
        this.INSTRUCTIONS = "Great!\nNow The Clients Will be Ready soon!";
        this.INSTRUCTIONS += "\nCLICK ON A CYAN BUILDING!";
        // Starts every spot timer of client 5 at 3; this runs again each time the step is
        // re-entered, including through BackButton.
        StartOne(5, 3.0f);
        Debug.Log("Clients Started");
        this.ColoredTextWords = "CYAN BUILDING";
    }
    private void StepFour()
    {
        this.INSTRUCTIONS = "This is a CLIENT. They are our Source of income!";
        this.INSTRUCTIONS += "\nThey display,";
        this.INSTRUCTIONS += "\nTERRITORY, ";
        this.INSTRUCTIONS += "\nHouse Type,";
        this.INSTRUCTIONS += "\nCookies Type,";
        this.INSTRUCTIONS += "\nThe Remaining Amount over the Inital Amount,";
        this.INSTRUCTIONS += "\nAnd their Patience Timer";
        this.INSTRUCTIONS += "\nPress ACCEPT ORDER.";
        this.INSTRUCTIONS += "\nThen CLOSE.";
        
        this.ColoredTextWords = "ACCEPT ORDER then CLOSE";
    }
    private void StepFive()
    {
        this.INSTRUCTIONS = "The Driver With Those Cookies Will be Highlighted CYAN.";
        this.INSTRUCTIONS += "\nYou Can See Their NAME, TYPE, and STATUS.";
        this.INSTRUCTIONS += "\nA Cashier sound will Play once the Sale is complete.";
        this.INSTRUCTIONS += "\nFind the COLLECT button and get the MONEY from this Driver.";
        this.INSTRUCTIONS += "\nClick the AUTOMATE button.";
        this.INSTRUCTIONS += "\nDrivers will make whatever sales are in their way.";
        this.ColoredTextWords = "COLLECT then AUTOMATE";
    }
    private void StepSix()
    {
        
        hud.Nextbutton.SetActive(true);
        Manager.Instance.StartAI(0);
        Manager.Instance.StartClientsAgain();
        this.INSTRUCTIONS = "See that Crazy Guy Moving Around Over There! Thats our Competition!";
        this.INSTRUCTIONS += "\nHe Might Have Some RESOURCE drivers out, So lets make some ATTACK drivers!";
        this.INSTRUCTIONS += "\nYou Remember How to Right?";
        this.ColoredTextWords = "NEXT";
    }
    private void StepSeven()
    {
        // The Next button is hidden because this step advances from the AttackDriver count in
        // Update.
        hud.Nextbutton.SetActive(false);
        this.ArrowOn = true;
        Help.Arrows[4].SetActive(true);
        this.INSTRUCTIONS = "The White Cars are Traffic. Click on a Traffic Driver";
        this.INSTRUCTIONS += "\nMake 2 ATTACK Drivers";
        this.ColoredTextWords = "ATTACK";
    }
    private void StepEight()
    {
        this.INSTRUCTIONS = "Good! Now The Enemy RESOURCE Drivers Probably have a lot of loot!";
        this.INSTRUCTIONS += "\nFind Your ATTACK Driver";
        this.INSTRUCTIONS += "\nClick the MAIN button and Find an Enemy RESOURCE driver.";
        this.INSTRUCTIONS += "\nThe Enemy Drivers will highlight Red.";
        this.INSTRUCTIONS += "\nClick on the Enemy driver to Send the ATTACKER.";
        this.ColoredTextWords = "MAIN";
    }
    private void StepNine()
    {
        
        this.INSTRUCTIONS = "Once the Driver Kills the Other Collect his Loot";
        this.INSTRUCTIONS += "\nFind the COLLECT button and get the MONEY from this Driver.";
        this.INSTRUCTIONS += "\nClick the AUTOMATE button.";
        this.INSTRUCTIONS += "\nDrivers will harrass whatever RESOURCE drivers are in their way.";
        this.ColoredTextWords = "COLLECT then AUTOMATE";
    }
    private void StepTen()
    {
        hud.Nextbutton.SetActive(true);
        this.INSTRUCTIONS = "Now! The Other Guy Might Start doing that too so time to Make DEFENSE drivers!";
        this.INSTRUCTIONS += "\nYou Remember How to Right?";
        this.ColoredTextWords = "NEXT";
    }
    private void Step11()
    {
        this.ArrowOn = true;
        Help.Arrows[5].SetActive(true);
        this.INSTRUCTIONS = "The White Cars are Traffic. Click on a Traffic Driver";
        this.INSTRUCTIONS += "\nMake 2 DEFENSE Drivers";
        this.ColoredTextWords = "DEFENSE";
    }
    private void Step12()
    {
        this.INSTRUCTIONS = "Good! Now They Enemy ATTACK Drivers are Probably coming for your loot!";
        this.INSTRUCTIONS += "\nFind Your DEFENSE Driver";
        this.INSTRUCTIONS += "\nClick the MAIN button and Find an Enemy ATTACK driver.";
        this.INSTRUCTIONS += "\nThe Enemy Drivers will highlight Blue.";
        this.INSTRUCTIONS += "\nClick on the Enemy driver to Send the DEFENDER.";
        this.ColoredTextWords = "MAIN";
    }
    private void Step13()
    {
        this.INSTRUCTIONS = "Once the DEFENDER sees an Enemy ATTACKER, it will attack that Driver!";
        this.INSTRUCTIONS += " When Your Driver Kills the Other Collect his Loot";
        this.INSTRUCTIONS += " Find the COLLECT button and get the MONEY from this Driver.";
        this.INSTRUCTIONS += " Click the ACTIONS button and then the AUTOMATE button.";
        this.INSTRUCTIONS += " Drivers will harrass whatever ATTACK drivers are in their way.";
        this.ColoredTextWords = "COLLECT then AUTOMATE";
    }
    private void Step14()
    {
        this.INSTRUCTIONS = "Now find the Car with the BLUE, BLACK, and RED trail.";
        this.ColoredTextWords = "BAD COP";
    }
    private void Step15()
    {
        hud.Nextbutton.SetActive(true);
        this.INSTRUCTIONS = "While This Driver is Selected you have 15 Seconds to Give him orders!";
        this.ColoredTextWords = "NEXT";
    }
    private void Step16()
    {
        // Step16 to Step19 each reset the selected BadCopDriver's interactionTimer to 15, giving a
        // fresh window for each order; nothing happens if no BadCopDriver is selected.
        if (hud.player.SelectedDriver)
        {
            if(hud.player.SelectedDriver.GetComponent<BadCopDriver>())
            {
                hud.player.SelectedDriver.GetComponent<BadCopDriver>().interactionTimer = 15;
            }
        }
        Help.Arrows[12].SetActive(true);
        // Step16 to Step19 leave ColoredTextWords unchanged, so Step15's "NEXT" is shown again
        // after each of their texts.
        this.INSTRUCTIONS = "\nINPSECT: Click INSPECT then click on a Client Building!";
        this.INSTRUCTIONS += "\nIf the building is a Safe House the building will highlight RED";
    }
    private void Step17()
    {
        // Each of these steps hides the arrow the previous step showed and may show its own: 12,
        // then 14, then 17, and later 18 and 19.
        Help.Arrows[12].SetActive(false);
        if (hud.player.SelectedDriver)
        {
            if (hud.player.SelectedDriver.GetComponent<BadCopDriver>())
            {
                hud.player.SelectedDriver.GetComponent<BadCopDriver>().interactionTimer = 15;
            }
        }
        this.INSTRUCTIONS = "\nPURSUE: Click PURSUE then click on a Player Driver!";
        this.INSTRUCTIONS += "\nBad Cops Steal Cookies and money from Drivers";
    }
    private void Step18()
    {
        if (hud.player.SelectedDriver)
        {
            if (hud.player.SelectedDriver.GetComponent<BadCopDriver>())
            {
                hud.player.SelectedDriver.GetComponent<BadCopDriver>().interactionTimer = 15;
            }
        }
        Help.Arrows[14].SetActive(true);
        this.INSTRUCTIONS = "\nRAID: Click RAID then click on a Safe House!";
        this.INSTRUCTIONS += "\nBad Cops will Disable Safe Houses";
    }
    private void Step19()
    {
        Help.Arrows[14].SetActive(false);
        if (hud.player.SelectedDriver)
        {
            if (hud.player.SelectedDriver.GetComponent<BadCopDriver>())
            {
                hud.player.SelectedDriver.GetComponent<BadCopDriver>().interactionTimer = 15;
            }
        }
        Help.Arrows[17].SetActive(true);
        this.INSTRUCTIONS = "\nBACK UP: Click BACK UP to Call in a Good Cop!";
        this.INSTRUCTIONS += "\nGood Cops bully all Drivers in their path and last 30 Seconds!";
    }
    private void Step20()
    {
        Help.Arrows[17].SetActive(false);
        this.INSTRUCTIONS = "Now find a Driver and Press the Resupply button! \nThe driver will make its way to your SAFE HOUSE";
        this.ColoredTextWords = "RESUPPLY";
    }
    private void Step21()
    {
        Help.Arrows[15].SetActive(false);
        Help.Arrows[18].SetActive(true);
        this.INSTRUCTIONS = "Press the Safe House Button!";
        this.ColoredTextWords = "PRESS BUTTON";
    }
    private void Step22()
    {
        Help.Arrows[18].SetActive(false);
        Help.Arrows[19].SetActive(true);
        this.INSTRUCTIONS = "The Safe House is where you keep your Cookies Reserve.\nWhen a Driver is ready its name will appear above the Collect Button!";
        this.ColoredTextWords = "COLLECT then CLOSE";
    }
    private void Step23()
    {
        this.INSTRUCTIONS = "Do you see those Billborads in the sky that say QUICK START?";
        this.INSTRUCTIONS += "\nTravel over there to see what happens!";
        this.ColoredTextWords = "QUICK START";
    }
    private void Step24()
    {
        this.INSTRUCTIONS = "Press the QUICK START button to active this new city";
        this.INSTRUCTIONS += "\nThe Territory Resets but you still get to keep your cash!";
        this.ColoredTextWords = "CLOSE to PLAY!";
    }
    private void TutUpdate()
    {

        // Case n calls the method numbered n + 1 (case -2 is StepNegOne, case 0 is StepOne, case
        // 10 is Step11); values outside -2 to 23 change nothing, so the previous text is typed
        // again.
        switch(STEPS)
        {
            case -2:
                StepNegOne();
                break;
            case -1:
                StepZero();
                break;
            case 0:
                StepOne();
                break;
            case 1:
                StepTwo();
                break;
            case 2:
                StepThree();
                break;
            case 3:
                StepFour();
                break;
            case 4:
                StepFive();
                break;
            case 5:
                StepSix();
                break;
            case 6:
                StepSeven();
                break;
            case 7:
                StepEight();
                break;
            case 8:
                StepNine();
                break;
            case 9:
                StepTen();
                break;
            case 10:
                Step11();
                break;
            case 11:
                Step12();
                break;
            case 12:
                Step13();
                break;
            case 13:

                Step14();
                break;
            case 14:
                Step15();
                break;
            case 15:
                Step16();
                break;
            case 16:
                Step17();
                break;
            case 17:
                Step18();
                break;
            case 18:
                Step19();
                break;
            case 19:
                Step20();
                break;
            case 20:
                Step21();
                break;
            case 21:
                Step22();
                break;
            case 22:
                Step23();
                break;
            case 23:
                Step24();
                break;
            default:
                break;
        }
    }
}

/*
 * Runs one smashing round per level: a basic block is worn down by hammer taps, helper smashers
 * and chainsaws, then the prize it hid is broken in four hits, and the next level slides in.
 * destroyState holds the phase, and every hit path ends in SmashImpact, which lowers blocksLeft,
 * emits pieces and moves between phases. blocksLeft divided by blocksTotal drives the mask height,
 * the cap position, the smasher depth and the height where pieces spawn. Setup must run first
 * because it creates the helper list that BeginSmashing indexes, and SendNext chains into
 * SendDone, which restarts the helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MoreMountains.NiceVibrations;

public class SmashManager : MonoBehaviour
{
    public LevelType currentLevel;
    public LevelType shadowLevel;

    public SmashObj smashObj;
    public GameObject smasher;
    public GameObject smashFlash;
    public GameObject chainsawLeft;
    public GameObject chainsawRight;
    public GameObject chainsawLeftInside;
    public GameObject chainsawRightInside;
    public GameObject sparksLeft;
    public GameObject sparksRight;
    public AudioSource sawSound;
    public GameObject platform0;
    public GameObject platform1;
    public GameObject boxCollide;

    public ParticleSystem specialDispense;
    public ParticleSystem blockDispense;
    public ParticleSystem goldBlockParticles;
    public AudioSource soundHit;
    public AudioSource soundBreak;
    public AudioSource soundHit2;
    public AudioSource soundBreak2;
    public AudioSource soundMiniHit;
    /// <summary>
    /// Set by StartGoldBlock and cleared by EndGoldBlock; while set, hits on the basic block emit
    /// from specialDispense with value 3, and SetDetails gives the next block the gold sprites.
    /// </summary>
    public bool goldBlockActive;

    /// <summary>
    /// chainsawActive marks the 30-second saw power-up; allowChainSawCutting is the narrower flag
    /// that lets Update cut, on only from AllowSawing until the next ToggleSaws or EndChainSaw.
    /// </summary>
    public bool chainsawActive;
    public bool allowChainSawCutting;
    public ObjDetails objDetails;

    public LevelType blockItem;
    public LevelType shadowItem;
    public List<MiniSmasher> miniSmasherList = new List<MiniSmasher>();

    /// <summary>
    /// Height at which EmitBlocks spawns pieces; UpdateMask lowers it as the block shrinks,
    /// UpdateImage sets fixed heights per prize stage, and RevealItem resets it.
    /// </summary>
    public float particleY = 1.99f;

    public UnlockPopup unlockPopup;
    public Image Flash;

    /// <summary>
    /// Guards BeginSmashing so helper loops are not started twice; only StopSmashing clears it.
    /// </summary>
    public bool miniSmashersActive;

    /// <summary>
    /// Hits still needed on the current block and that block's starting count; their ratio, from 1
    /// down to 0, scales the mask, cap, smasher depth and particle height, and as floats they
    /// divide without a cast.
    /// </summary>
    private float blocksLeft;
    private float blocksTotal;
    /// <summary>
    /// 0 while the basic block is being hit, 1 once the prize is revealed, 2 after the prize breaks
    /// until SendDone sets it back to 0.
    /// </summary>
    public int destroyState;

    /// <summary>
    /// Smash ignores taps while this is set, which RevealItem does for 0.5 seconds.
    /// </summary>
    public bool delayedAfterBasic;

    /// <summary>
    /// Reused buffers for UpdateParticles; GetParticles fills at most their length, so only the
    /// first 100 live particles of each system are checked per frame.
    /// </summary>
    public ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[100];
    public ParticleSystem.Particle[] m_ParticlesSpecial = new ParticleSystem.Particle[100];

    /// <summary>
    /// Id of the last basic block chosen; since it starts at 0, the first block is never id 0.
    /// </summary>
    private int prevBasicBlock = 0;
    /// <summary>
    /// Frames since the last saw hit.
    /// </summary>
    private int sawAllowCount = 0;

    /// <summary>
    /// Each frame collects landed pieces, spins the saw blades 7 degrees, and while cutting is
    /// allowed deals a saw hit on every third frame, so the saw rate follows the frame rate: 60
    /// frames per second gives 20 hits per second.
    /// </summary>
    void Update()
    {
        UpdateParticles(blockDispense, m_Particles);
        UpdateParticles(specialDispense, m_ParticlesSpecial);

        chainsawLeftInside.transform.Rotate(0,0,7);
        chainsawRightInside.transform.Rotate(0,0,7);

        if(allowChainSawCutting)
        {
            sawAllowCount++;
            if(sawAllowCount > 2)
            {
                SmashImpact(false, true);
                sawAllowCount = 0;
            }
        }
    }

    /// <summary>
    /// Removes each particle that has fallen below y -2.88 and reports its value to the text spam.
    /// EmitBlocks stores each piece's value in the z coordinate, so z is read back here: 75 or 50
    /// show as gold, any other value above 1 as green, the rest as basic. A gold-block piece with z
    /// 3, for example, shows as green with value 3.
    /// </summary>
    void UpdateParticles(ParticleSystem sys, ParticleSystem.Particle[] list)
    {
        int size = sys.GetParticles(list);

        for(int i = 0; i < size; i++)
        {
            ParticleSystem.Particle temp = list[i];
            if(temp.position.y < -2.88f)
            {
                // Zero lifetime makes the system drop the particle once the edited copy is written
                // back.
                temp.remainingLifetime = 0;
                list[i] = temp;
                float txtVal = temp.position.z;
                string txtType = "basic";
                if(txtVal == 75f || txtVal == 50f)
                {
                    txtType = "gold";
                }
                else if(txtVal > 1)
                {
                    txtType = "green";
                }
                gv.core.TriggerTextSpam((int)txtVal, txtType);
            }
        }

        // Without writing the copies back, the lifetime changes would be lost.
        sys.SetParticles(list, size);
    }

    /// <summary>
    /// Opens the unlock popup when gv.GetNextLevelUnlock(1) equals the level number about to be
    /// shown (saved level plus one) and reports whether it did; SetDetails then takes the popup's
    /// prize as the hidden item.
    /// </summary>
    public bool CheckItemUnlocked()
    {
        int _unlock = gv.GetNextLevelUnlock(1);
        if(_unlock == pd.saveData.level + 1)
        {
            unlockPopup.Open();
            return true;
        }
        return false;
    }

    public void Setup()
    {
        // Eleven helpers are made up front, one per slot GetXTarget places; BeginSmashing
        // activates only the first miniSmasherCount of them.
        MakeMiniSmashers(11);
        SetDetails();
    }

    /// <summary>
    /// Builds amt helpers from the MiniSmasher resource under the object named SmasherHolder. Copy
    /// i turns on smashers[i] of its own prefab, so the prefab needs at least amt entries there,
    /// and starts inactive at its slot x and a height shifted by gv.removeAdsMod; myID records the
    /// slot.
    /// </summary>
    public void MakeMiniSmashers(int amt)
    {
        for(int i = 0; i< amt; i++)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("MiniSmasher"));
            obj.transform.SetParent(GameObject.Find("SmasherHolder").transform);
            MiniSmasher entry = obj.GetComponent<MiniSmasher>();
            entry.smashers[i].gameObject.SetActive(true);

            obj.SetActive(false);
            obj.transform.position = new Vector3(GetXTarget(i),7.74f + gv.removeAdsMod,0f);
            miniSmasherList.Add(entry);
            entry.myID = i;
            if(i <= pd.saveData.miniSmasherCount)
            {
                entry.isActive = true;
            }
        }
    }

    /// <summary>
    /// Maps a helper index to its x position: 0 and 1 sit at the outer edges, plus or minus 0.78, 4
    /// at the centre, and the rest fill the gaps in mirrored pairs. Any index outside 0 to 10 gets
    /// 0.
    /// </summary>
    public float GetXTarget(int id)
    {
        if(id == 0)
        {
            return -0.78f;
        }
        if(id == 1)
        {
            return 0.78f;
        }
        if(id == 2)
        {
            return -0.2f;
        }
        if(id == 3)
        {
            return 0.2f;
        }
        if(id == 4)
        {
            return 0;
        }
        if(id == 5)
        {
            return -0.58f;
        }
        if(id == 6)
        {
            return 0.58f;
        }
        if(id == 7)
        {
            return -0.42f;
        }
        if(id == 8)
        {
            return 0.42f;
        }
        if(id == 9)
        {
            return -0.68f;
        }
        if(id == 10)
        {
            return 0.68f;
        }
        return 0f;
    }

    /// <summary>
    /// Prepares the block for the current level: starts level timing, fills blocksLeft and
    /// blocksTotal from the required count, restores the block's UI, chooses the basic block's look
    /// and the hidden prize, and sizes the mask for a full block.
    /// </summary>
    public void SetDetails()
    {
        gv.startLevelTiming();

        gv.SetBlocksRequired(true);
        Localizer.str(smashObj.lvlTxt, "levelNum", (pd.saveData.level + 1).ToString());
        blocksLeft = gv.GetBlockCount();
        blocksTotal = blocksLeft;
        smashObj.countTxt.text = blocksLeft.ToString();
        // The count stays hidden until the first hit, when SmashImpact shows it.
        smashObj.countTxt.gameObject.SetActive(false);

        smashObj.sticker.gameObject.SetActive(true);
        smashObj.mask.gameObject.SetActive(true);
        smashObj.levelCap.gameObject.SetActive(true);
        smashObj.objCap.gameObject.SetActive(true);
        smashObj.objCapFlash.gameObject.SetActive(true);
        smashObj.objShadow.gameObject.SetActive(true);
        // Order 0 keeps the hidden prize drawn beneath; RevealItem raises it to 3.
        smashObj.objShadow.GetComponent<Canvas>().sortingOrder = 0;

        // Rerolls until the id differs from the previous block, so consecutive levels never share
        // a basic block.
        blockItem = LevelTypes.basicLevels[Util.Rand(LevelTypes.basicLevels.Count)];
        int _id = blockItem.id;
        while(prevBasicBlock == _id)
        {
            blockItem = LevelTypes.basicLevels[Util.Rand(LevelTypes.basicLevels.Count)];
            _id = blockItem.id;
        }
        prevBasicBlock = _id;

        if(goldBlockActive)
        {
            smashObj.objRef.sprite = Resources.Load("gold_" + 0 + "_a",typeof(Sprite)) as Sprite;
            smashObj.objCap.sprite = Resources.Load("gold_" + 0 + "_cap",typeof(Sprite)) as Sprite;
            smashObj.levelCap.color = Util.GetColor("ffe789");
            smashObj.sticker.gameObject.SetActive(false);

        }
        else
        {
            smashObj.objRef.sprite = Resources.Load("basic_" + _id + "_a",typeof(Sprite)) as Sprite;
            smashObj.objCap.sprite = Resources.Load("basic_" + _id + "_cap",typeof(Sprite)) as Sprite;
            // basicLevels is indexed by id here, so each basic level's id must equal its list
            // position.
            smashObj.levelCap.color = Util.GetColor(LevelTypes.basicLevels[_id].levelBannerColor);
        }

        // While the unlock popup is open the hidden item is the prize it announces; otherwise
        // LevelTypes.GetPrize picks one.
        if(!unlockPopup.gameObject.activeSelf)
        {
            shadowItem = LevelTypes.GetPrize();
        }
        else
        {
            shadowItem = unlockPopup.prize;
        }
        
        // Sprite names follow name_id_suffix; UpdateImage swaps the _a suffix for later break
        // stages.
        smashObj.objShadow.sprite = Resources.Load(shadowItem.name + "_" + shadowItem.id + "_a",typeof(Sprite)) as Sprite;
        PositionUpdate(shadowItem.strID);
        smashObj.objShadow.color = Util.GetColor("000000");

        UpdateMask();
    }

    /// <summary>
    /// Advances a level. CheckItemUnlocked must run before SetDetails, which reads the popup state
    /// to pick the prize. Zero-length tweens snap the block and platforms right, then over one
    /// second platform0 slides into place at 0.017 while platform1 leaves to -5.52, and SendDone
    /// follows after the same second.
    /// </summary>
    public void SendNext()
    {
        pd.saveData.level += 1;
        gv.core.SetLevel();
        CheckItemUnlocked();
        SetDetails();
        LeanTween.moveX(smashObj.gameObject, 5.302999f, 0);
        LeanTween.moveX(platform0, 5.43f, 0);
        LeanTween.moveX(platform1, 0.017f, 0);

        float _dur = 1.0f;
        LeanTween.moveX(smashObj.gameObject, -0.11f, _dur);
        LeanTween.moveX(platform0, 0.017f, _dur);
        LeanTween.moveX(platform1, -5.52f, _dur);
        pd.save(false);
        Beldatia.TrackLevel(pd.saveData.level);

        Invoke("SendDone", _dur);      
    }

    /// <summary>
    /// Reopens play after the slide: state 0 lifts the state-2 block on hits, the collider returns
    /// and helpers restart; the interstitial is skipped while the unlock popup is open.
    /// </summary>
    public void SendDone()
    {
        destroyState = 0;
        boxCollide.SetActive(true);
        BeginSmashing();

        if(goldBlockActive)
        {
            objDetails.GoldTxtRef.SetActive(true);
        }

        if(!unlockPopup.gameObject.activeSelf)
        {
            gv.core.TryInterstitial();
        }
    }

    /// <summary>
    /// Hammer tap. The smasher's target height falls with the blocks left, from 6 for a full block
    /// to 3.81 when empty; 10 of 20 left gives 6 - (2.19 - 1.095) = 4.905. SmashDelay deals the hit
    /// after the same 0.01 seconds as the drop.
    /// </summary>
    public void Smash()
    {
        if(destroyState == 2 || delayedAfterBasic)
        {
            return;
        }

        gv.core.ToggleTapToSmash(false);
        CancelInvoke("BringSmasherBack");
        float _yPos = 6f;
        float _dly = 0.01f;
        float ratio = blocksLeft / blocksTotal;
        _yPos -= 2.19f - (2.19f * ratio);
        // Cancelling running tweens keeps an earlier raise from fighting this drop.
        LeanTween.cancel(smasher);
        LeanTween.moveY(smasher, _yPos, _dly);
        Invoke("SmashDelay", _dly);
    }

    /// <summary>
    /// Helper hit, only on the basic block: the helper drops to 4 minus the same 2.19 range as
    /// Smash (4 full, 1.81 empty), returns to its rest height over 0.7 seconds, and MiniSmashDelay
    /// deals the hit.
    /// </summary>
    public void MiniSmash(MiniSmasher entry)
    {
        if(destroyState != 0)
        {
            return;
        }

        float _yPos = 4f;
        float _dly = 0.01f;
        float ratio = blocksLeft / blocksTotal;
        _yPos -= 2.19f - (2.19f * ratio);

        LeanTween.cancel(entry.gameObject);
        LeanTween.moveY(entry.gameObject, _yPos, _dly);
        LeanTween.moveY(entry.gameObject, 7.69f + gv.removeAdsMod, 0.7f).setEaseOutExpo();
        Invoke("MiniSmashDelay", _dly);
    }

    public void SmashDelay()
    {
        SmashImpact();
    }

    public void MiniSmashDelay()
    {
        SmashImpact(true);
    }

    /// <summary>
    /// Raises the hammer to its rest height, shifted by gv.removeAdsMod like the helpers.
    /// </summary>
    public void BringSmasherBack()
    {
        LeanTween.moveY(smasher, 10.53f + gv.removeAdsMod, 0.7f).setEaseOutExpo();
    }

    /// <summary>
    /// One hit. Every hit is dropped once the prize is broken (state 2), and helper and saw hits
    /// unless in state 0. A hammer tap removes tapPower blocks on the basic block, but exactly 1 on
    /// the prize.
    /// </summary>
    public void SmashImpact(bool isMini = false, bool isSaw = false)
    {
        if(destroyState == 2)
        {
            return;
        }

        if(isMini || isSaw)
        {
            if(destroyState != 0)
            {
                return;
            }
        }

        SmashFlash();
        // Helper and saw hits take one block each; a hammer hit also sends the hammer back up.
        if(isMini || isSaw)
        {
            blocksLeft -= 1;
        }
        else
        {
            BringSmasherBack();
            if(destroyState != 0)
            {
                blocksLeft -= 1f;
            }
            else
            {
                blocksLeft -= 1f * pd.saveData.tapPower;
            }
        }

        // Pieces per hit: 10 on the basic block, 20 on the prize, doubled on the breaking hit, so
        // the prize's last hit gives 40.
        int _amt = 10;
        if(destroyState == 1)
        {
            _amt = 20;
        }
        if(blocksLeft <= 0)
        {
            _amt *= 2;
        }

        FlashItem();
        if(destroyState == 0)
        {
            EmitBlocks(blockDispense, _amt, blockItem.pieceColors, blockItem.value);
            // Mirrors the cap and its flash on each basic-block hit, so they flip sides hit by
            // hit.
            smashObj.objCap.transform.localScale = new Vector3(smashObj.objCap.transform.localScale.x * -1,smashObj.objCap.transform.localScale.y,smashObj.objCap.transform.localScale.z);
            smashObj.objCapFlash.transform.localScale = new Vector3(smashObj.objCapFlash.transform.localScale.x * -1,smashObj.objCapFlash.transform.localScale.y,smashObj.objCapFlash.transform.localScale.z);
            
            smashObj.countTxt.gameObject.SetActive(true);
            smashObj.sticker.gameObject.SetActive(false);
            smashObj.levelCap.gameObject.SetActive(false);
            smashObj.objCap.gameObject.SetActive(true);
            smashObj.objCapFlash.gameObject.SetActive(true);

        }
        else
        {
            // Rare prizes shed pieces from specialDispense, others from the regular system.
            if(shadowItem.rarityType == "rare")
            {
                EmitBlocks(specialDispense,  _amt, shadowItem.pieceColors, shadowItem.value);
            }
            else 
            {
                EmitBlocks(blockDispense,  _amt, shadowItem.pieceColors, shadowItem.value);
            }
        }

        smashObj.countTxt.text = blocksLeft.ToString();

        if(blocksLeft <= 0)
        {
            if(destroyState == 0)
            {
                gv.core.PlaySound(blockItem.soundBreak, false);
            }
            else
            {
                gv.core.PlaySound(shadowItem.soundBreak, false);
            }
            Util.Vibrate(HapticTypes.HeavyImpact);
            
            // Basic block broken: the prize becomes a four-hit block with matching counts, helpers
            // and saws stop, and gv.EndLevel runs before the prize is hit.
            if(destroyState == 0)
            {
                destroyState = 1;
                blocksLeft = 4f;
                blocksTotal = 4f;
                
                smashObj.mask.gameObject.SetActive(false);
                smashObj.objCap.gameObject.SetActive(false);
                smashObj.objCapFlash.gameObject.SetActive(false);
                smashObj.countTxt.gameObject.SetActive(false);

                gv.core.camShake.StartShake();
                FlashScreen();
                RevealItem();
                StopSmashing();
                gv.EndLevel();

            }
            else
            {
                // Prize broken: it is hidden, and SendNext moves on after one second.
                smashObj.objShadow.gameObject.SetActive(false);
                objDetails.gameObject.SetActive(false);
                gv.core.camShake.StartShake();
                FlashScreen();
                destroyState = 2;//block everything
                Invoke("SendNext", 1f);
            }
        }
        else
        {
            if(destroyState == 0)
            {
                if(isMini)
                {
                    gv.core.PlaySound(blockItem.soundHit, true);
                }
                else
                {
                    if(isSaw)
                    {
                        gv.core.PlaySound("tick", false);
                    }
                    else
                    {
                        gv.core.PlaySound(blockItem.soundHit, false);
                    }
                }
            }
            else
            {
                gv.core.PlaySound(shadowItem.soundHit, false);
            }
            
            // Helper hits give no haptic; hammer and saw hits give a light one.
            if(!isMini)
            {
                Util.Vibrate(HapticTypes.LightImpact);
            }
        }

        // The state may have just changed, so a freshly revealed prize is drawn here by
        // UpdateImage with blocksLeft 4, loading its _a sprite.
        if(destroyState == 0)
        {
            UpdateMask();
        }
        else if(destroyState == 1)
        {
            UpdateImage();
        }
    }

    /// <summary>
    /// Emits amt pieces one at a time at (0, particleY, val); z carries the value UpdateParticles
    /// reads when a piece lands. On blockDispense each piece gets a random colour from colors, set
    /// on the main module before each single Emit so pieces differ. During a gold block on the
    /// basic block, pieces go to specialDispense with value 3 whatever was passed.
    /// </summary>
    public void EmitBlocks(ParticleSystem sys, int amt, List<string> colors, float val)
    {
        if(goldBlockActive && destroyState == 0)
        {
            sys = specialDispense;
            val = 3f;
        }
        ParticleSystem.MainModule main = sys.main;
        for(int i = 0; i < amt; i++)
        {
            if(sys == blockDispense)
            {
                string _color = colors[Util.Rand(colors.Count)];
                main.startColor = Util.GetColor(_color);
            }

            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            emitParams.position = new Vector3(0, particleY, val);
            sys.Emit(emitParams, 1);
        }
    }

    /// <summary>
    /// Fades the hit flash sprite and the cap flash from alpha 0.6 to 0 over 0.3 seconds.
    /// </summary>
    public void SmashFlash()
    {
        SpriteRenderer renderer = smashFlash.GetComponent<SpriteRenderer>();
        LeanTween.value(smashFlash.gameObject, delegate(float _val){
            renderer.color = Util.GetColor("FFFFFF", _val);
        }, 0.6f, 0f, 0.3f);
        LeanTween.value(smashObj.objCapFlash.gameObject, delegate(float _val){
            smashObj.objCapFlash.color = Util.GetColor("FFFFFF", _val);
        }, 0.6f, 0f, 0.3f);
    }

    /// <summary>
    /// Full-screen flash on breaks, alpha 0.6 to 0 over 0.5 seconds.
    /// </summary>
    public void FlashScreen()
    {
        LeanTween.value(Flash.gameObject, delegate(float _val){
            Flash.color = Util.GetColor("FFFFFF", _val);
        }, 0.6f, 0f, 0.5f);
    }

    public void SmashMini()
    {
        
    }

    public void ItemDestroyed()
    {
       

    }

    public void SetItem()
    {

        

    }

    

    /// <summary>
    /// Saw power-up for 30 seconds. On the basic block the saws slide in; saw hits are refused on
    /// the prize, so four hammer hits are dealt at once instead: with 2 left the prize breaks on
    /// the second and later calls return because the state is 2. Cancelling pending end and exit
    /// calls gives a restart a full 30 seconds.
    /// </summary>
    public void StartChainSaw()
    {
        chainsawActive = true;
        chainsawLeft.SetActive(true);
        chainsawRight.SetActive(true);
        
        if(destroyState == 0)
        {
            ToggleSaws(true);
        }
        else if(destroyState == 1)
        {
            SmashImpact();
            SmashImpact();
            SmashImpact();
            SmashImpact();
        }

        CancelInvoke("EndChainSaw");
        CancelInvoke("FinishChainSawExit");
        Invoke("EndChainSaw", 30f);
    }

    /// <summary>
    /// Runs 0.3 seconds after the saws start sliding in; from here Update deals saw hits and the
    /// sparks show.
    /// </summary>
    public void AllowSawing()
    {
        allowChainSawCutting = true;

        sparksLeft.SetActive(true);
        sparksRight.SetActive(true);
    }

    /// <summary>
    /// Cancels a pending AllowSawing so cutting cannot resume after the end, and hides the saw
    /// objects once their 0.3-second slide out is over.
    /// </summary>
    public void EndChainSaw()
    {
        allowChainSawCutting = false;
        chainsawActive = false;
        ToggleSaws(false);
        CancelInvoke("AllowSawing");
        Invoke("FinishChainSawExit", 0.3f);
    }

    /// <summary>
    /// Slides the saws in or out; showing is refused unless the power-up is active. Both ways clear
    /// allowChainSawCutting, and only AllowSawing, 0.3 seconds into a 0.4-second slide in, turns it
    /// back on.
    /// </summary>
    public void ToggleSaws(bool show)
    {
        if(!chainsawActive && show)
        {
            return;
        }

        allowChainSawCutting = false;

        if(show)
        {
            sawSound.Play();
            LeanTween.moveX(chainsawLeft, -2.46f, 0.4f).setEaseOutQuad();
            LeanTween.moveX(chainsawRight, 2.48f, 0.4f).setEaseOutQuad();
            Invoke("AllowSawing", 0.3f);
        }
        else
        {
            sparksLeft.SetActive(false);
            sparksRight.SetActive(false);
            sawSound.Stop();
            LeanTween.moveX(chainsawLeft, -5.39f, 0.3f);
            LeanTween.moveX(chainsawRight, 5.47f, 0.3f);
        }
    }

    public void FinishChainSawExit()
    {
        chainsawLeft.SetActive(false);
        chainsawRight.SetActive(false);
    }

    /// <summary>
    /// While on the basic block, blocksTotal is reset to the current count, so the mask refills to
    /// full for the rest of the block. As with the saw, a restart resets the EndGoldBlock timer.
    /// </summary>
    public void StartGoldBlock()
    {
        goldBlockActive = true;
        goldBlockParticles.gameObject.SetActive(true);
        
        objDetails.Refresh();
        
        // Gold pieces use this material until EndGoldBlock restores the Coin material.
        specialDispense.GetComponent<ParticleSystemRenderer>().material = Resources.Load("GoldBlock",typeof(Material)) as Material;

        if(destroyState == 0)
        {
            blocksTotal = blocksLeft;
            smashObj.objRef.sprite = Resources.Load("gold_" + 0 + "_a",typeof(Sprite)) as Sprite;
            smashObj.objCap.sprite = Resources.Load("gold_" + 0 + "_cap", typeof(Sprite)) as Sprite;
            smashObj.levelCap.color = Util.GetColor("ffe789");
            smashObj.sticker.gameObject.SetActive(false);
            objDetails.GoldTxtRef.SetActive(true);
            UpdateMask();
        }
        else if(destroyState == 1)
        {
            // On the prize the boost deals four hammer hits at once, as StartChainSaw does.
            SmashImpact();
            SmashImpact();
            SmashImpact();
            SmashImpact();
        }
        CancelInvoke("EndGoldBlock");
        Invoke("EndGoldBlock", 30f);
    }

    /// <summary>
    /// Ends the gold boost; the basic block's own sprites and banner colour return only if it is
    /// still being hit, and blocksTotal keeps the value StartGoldBlock gave it.
    /// </summary>
    public void EndGoldBlock()
    {
        objDetails.GoldTxtRef.SetActive(false);
        goldBlockActive = false;
        goldBlockParticles.gameObject.SetActive(false);
        specialDispense.GetComponent<ParticleSystemRenderer>().material = Resources.Load("Coin",typeof(Material)) as Material;
        if(destroyState == 0)
        {
            smashObj.objRef.sprite = Resources.Load("basic_" + blockItem.id + "_a",typeof(Sprite)) as Sprite;
            smashObj.objCap.sprite = Resources.Load("basic_" + blockItem.id + "_cap", typeof(Sprite)) as Sprite;
            smashObj.levelCap.color = Util.GetColor(LevelTypes.basicLevels[blockItem.id].levelBannerColor);
            UpdateMask();
        }
    }

    /// <summary>
    /// Helper loop: waits, hits, and schedules itself again after gv.GetHelperSpeed() plus up to
    /// 0.1 seconds of random spread, keeping helpers out of step. The chain ends when CanMiniSmash
    /// fails or StopSmashing stops all coroutines.
    /// </summary>
    IEnumerator TriggerMiniSmasher(MiniSmasher entry, float delay)
    {
        yield return new WaitForSeconds(delay);

        if(CanMiniSmash())
        {
            float _del = gv.GetHelperSpeed() + (0.1f * UnityEngine.Random.value);
            MiniSmash(entry);
            StartCoroutine(TriggerMiniSmasher(entry, _del));
        }
    }

    /// <summary>
    /// Helpers hit only the basic block and only while no unlock popup, offline popup or settings
    /// screen is showing.
    /// </summary>
    public bool CanMiniSmash()
    {
        if(destroyState != 0 || unlockPopup.gameObject.activeSelf || gv.core.offlinePopup.activeSelf || gv.core.settingsScreen.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts one helper loop per owned helper, each after a random 0 to 2 second delay. Nothing
    /// happens while time scale is below 1, while helpers cannot hit or when loops already run.
    /// Saws still active slide back in here, as when a new level begins during a saw.
    /// </summary>
    public void BeginSmashing()
    {
        if(!CanMiniSmash())
        {
            return;
        }

        if(Time.timeScale < 1)
        {
            return;
        }

        if(miniSmashersActive)
        {
            return;
        }

        miniSmashersActive = true;

        if(chainsawActive)
        {
            ToggleSaws(true);
        }

        for(int i = 0; i < pd.saveData.miniSmasherCount; i++)
        {
            float _del = 2f * UnityEngine.Random.value;
            SingleMiniSmasherStart(i, _del);
        }
    }

    public void SingleMiniSmasherStart(int i, float dly)
    {
        // i must be below the list length, 11 after Setup.
        MiniSmasher entry = miniSmasherList[i];

        entry.gameObject.SetActive(true);
        StartCoroutine(TriggerMiniSmasher(entry, dly));
    }

    /// <summary>
    /// Stops every coroutine on this component, ending all helper loops, and withdraws the saws;
    /// chainsawActive stays set so BeginSmashing can bring them back.
    /// </summary>
    public void StopSmashing()
    {
        StopAllCoroutines();
        miniSmashersActive = false;
        ToggleSaws(false);
    }

    /// <summary>
    /// Flashes the image being hit, basic block or prize, by fading its material's _FlashAmount
    /// from 0.7 to 0 over 0.3 seconds.
    /// </summary>
    public void FlashItem()
    {
        Material mat;
        if(destroyState == 0)
        {
            mat = smashObj.objRef.material;
        }
        else
        {
            mat = smashObj.objShadow.material;
        }
        LeanTween.value(smashObj.gameObject, delegate(float _val){
            mat.SetFloat("_FlashAmount", _val);
        }, 0.7f, 0f, 0.3f);
    }

    /// <summary>
    /// Shows the prize fully: raises its sorting order, recolours it, and fills the panel with its
    /// number, localized name and value per piece, the item value times saveData.marketing. It also
    /// withdraws the saws, turns off the block collider, resets the particle height and blocks taps
    /// for 0.5 seconds.
    /// </summary>
    public void RevealItem()
    {
        smashObj.objShadow.GetComponent<Canvas>().sortingOrder = 3;
        smashObj.objShadow.color = Util.GetColor("FFFFFF");

        objDetails.objName.text = "#" + shadowItem.strID + ": " + Localizer.GetString(shadowItem.displayStr);
        objDetails.objName.color = Util.GetColor(shadowItem.stageNameColor);
        objDetails.objValue.text = gv.dollarSymbol + (shadowItem.value * pd.saveData.marketing) + "/" + Localizer.GetString("piece");
        objDetails.gameObject.SetActive(true);
        objDetails.GoldTxtRef.SetActive(false);
        if(shadowItem.rarityType == "rare")
        {
            objDetails.RareRef.SetActive(true);
        }
        else
        {
            objDetails.RareRef.SetActive(false);
        }

        ToggleSaws(false);

        boxCollide.SetActive(false);
        particleY = 1.99f;

        delayedAfterBasic = true;
        Invoke("UnlockDelayedAfterBasic", 0.5f);
    }

    public void UnlockDelayedAfterBasic()
    {
        delayedAfterBasic = false;
    }

    /// <summary>
    /// Scales the block display to the remaining share. At ratio 1 the mask is 1.91 high, pieces
    /// spawn at 2.3 and the cap sits at 1.619; at 0.5 these are 0.955, 1.45 and 0.704; at 0 the
    /// mask and collider are flat, pieces spawn at 0.6 and the cap at -0.211.
    /// </summary>
    public void UpdateMask()
    {
        float maskYMax = 1.91f;
        float spawnYMax = 23.965f;
        float ratio = blocksLeft / blocksTotal;
        float maskYPos = maskYMax * ratio;
        float spawnYPos = spawnYMax * ratio;
        smashObj.mask.GetComponent<RectTransform>().sizeDelta = new Vector2(4.81f,maskYPos);

        // The collider's y scale follows the same ratio, up to 23.965 for a full block.
        boxCollide.transform.localScale = new Vector2(28.318f,spawnYPos);

        float particleYMax = 2.3f;
        float particleMinus = 1.7f;
        float particleMinus2 = (particleMinus * ratio);
        particleY = particleYMax- (particleMinus - particleMinus2);

        float capMinus = 1.83f;
        float capHeight = 1.619f;
        capHeight -= capMinus - (capMinus * ratio);
        smashObj.objCap.transform.localPosition = new Vector3(0, capHeight, 0);
        smashObj.objCapFlash.transform.localPosition = new Vector3(0, capHeight, 0);
        
    }

    /// <summary>
    /// Picks the prize's break-stage sprite from hits left: 4 keeps _a, while 3, 2 and 1 give _b,
    /// _c and _d and lower piece spawns to 1.5, 1 and 0.8.
    /// </summary>
    public void UpdateImage()
    {
        string _pos = "_a";
        if(blocksLeft == 3)
        {
            _pos = "_b";
            particleY = 1.5f;
        }
        if(blocksLeft == 2)
        {
            _pos = "_c";
            particleY = 1f;
        }
        if(blocksLeft == 1)
        {
            _pos = "_d";
            particleY = 0.8f;   
        }

        smashObj.objShadow.sprite = Resources.Load(shadowItem.name + "_" + shadowItem.id + _pos,typeof(Sprite)) as Sprite;
        PositionUpdate(shadowItem.strID);
    }

    /// <summary>
    /// Shows or hides the play area; saws reappear only while the power-up is active.
    /// </summary>
    public void ToggleViewable(bool _vis)
    {
        smashObj.gameObject.SetActive(_vis);
        smasher.SetActive(_vis);
        
        if(_vis)
        {
            if(chainsawActive)
            {
                chainsawLeft.SetActive(_vis);
                chainsawRight.SetActive(_vis);
            }
            else
            {
                chainsawLeft.SetActive(false);
                chainsawRight.SetActive(false);
            }
        }
        else
        {
            chainsawLeft.SetActive(_vis);
            chainsawRight.SetActive(_vis);
        }
        
        platform0.SetActive(_vis);
        platform1.SetActive(_vis);
    }

    /// <summary>
    /// Resets the prize image to 2.438 square first, so a smaller size for one item does not carry
    /// to the next, then shrinks the listed item numbers to 2.081.
    /// </summary>
    public void PositionUpdate(string _id)
    {
        smashObj.objShadow.rectTransform.sizeDelta = new Vector2(2.438f, 2.438f);
        switch(_id)
        {
            case "1":
            case "10":
            case "29":
            case "14":
            case "9":
            case "7":
            case "18":
            case "23":
            case "15":
            case "21":
            case "8":
            case "5":
                smashObj.objShadow.rectTransform.sizeDelta = new Vector2(2.081f, 2.081f);
            break;
        }
    }

}

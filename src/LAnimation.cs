/*
 * Runs the visual side of the level-up center: it spawns the selected dino's spine, plays the
 * exp-up sequence and pulses the level-up text. StartExpUpFlow locks the UI and starts
 * IEExpUpFlow. That coroutine fades the screen out over the charging sound, sets the particles and
 * the exp slider behind the cover, and fades back in. It then shows the gain and waits for LUI's
 * slider animation before unlocking. The anim field holds the running text pulse, so
 * PlayLevelUpAnimation and StopLevelUpAnimation can restart or end it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LAnimation : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    public PublicData               publicData;
    [Space]
    public LevelUpCenter       levelUpCenter;
    public LFunction           lFunction;
    public LUI                 lUI;

    [Space]
    public Transform           spinePosition;
    public Transform           levelUpTextTrans;
    public Image               fadeImage;

    [Space]
    public ParticleSystem      sprayParticle;
    public ParticleSystem      lightParticle;
    public ParticleSystem      floorParticle;

    [Space]
    public AudioClip           chargingClip;
    public AudioClip           electric1Clip;
    public AudioClip           electric2Clip;
    public AudioClip           rareClip;

    Coroutine                  anim = null;

    private void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    /// <summary>
    /// Leaving the screen stops the particles and the text pulse and destroys the spawned dino, so
    /// the next CreateDinoSpine starts from an empty spinePosition.
    /// </summary>
    private void OnDisable()
    {
        StopParticles();
        StopLevelUpAnimation();
        foreach( Transform child in spinePosition )
            Destroy( child.gameObject );
    }

    public void CreateDinoSpine(int _number)
    {
        int       index   = DinoDataFunction.GetNumberToIndex( _number );
        // Uses the dino's saved current skin both to choose the single- or double-root prefab and
        // to dress the instance.
        int       skin    = Singleton<GameData>.singleton.DinoData.data[_number].currentSkin;
        bool      isdouble = DinoDataFunction.GetIsDoubleRootSkin( _number, skin );
        GameObject  dinoUI   = publicData.GetDinoUI( index, _number, isdouble );

        DinoSpine  dinoSpine  = Instantiate( dinoUI, spinePosition ).GetComponent<DinoSpine>();
        dinoSpine.SetSkin( skin );
    }

    public void StartExpUpFlow( int _number )
    {
        // Disables the menu, cancel and exp-up controls for the whole flow; IEExpUpFlow re-enables
        // them at its end.
        UIObejctDeepManager.SetFunctionEtc( false );
        StopParticles();
        lUI.SetCancelCanvas( false );
        lUI.SetExpUpCanvas( false );
        lUI.expObject.SetActive( false );

        StartCoroutine( IEExpUpFlow( _number ) );
    }

    private IEnumerator IEExpUpFlow( int _number )
    {
        yield return new WaitForSeconds( 0.1f );

        // The exp gain is rolled here. A roll of 2 plays the rare sound and shows yellow
        // particles, while 1 shows blue ones.
        int exp = lFunction.GetUpExp();

        Singleton<SoundManager>.singleton.SEPlay( chargingClip );
        yield return StartCoroutine( IEFadeOutAnimation() );

        Singleton<SoundManager>.singleton.SEPlay( electric1Clip );

        if ( exp == 2 )
            Singleton<SoundManager>.singleton.SEPlay( rareClip );
        else
            Singleton<SoundManager>.singleton.SEPlay( electric2Clip );
        
        // The particles and the slider are set while the fade image still covers the screen.
        StopLevelUpAnimation();
        PlayPartciles( exp );
        lUI.expObject.SetActive( true );
        lUI.SetExpSlider( _number );

        yield return StartCoroutine( IEFadeInAnimation() );
        yield return new WaitForSeconds( 1.0f );

        ViewExpInfo( exp );

        // Not awaited, so the text fade runs alongside the slider animation.
        StartCoroutine( IEViewExpInfoFadeOut() );

        // The exp is written to the dino's data only at the end of this slider animation.
        yield return StartCoroutine( 
            lUI.IEExpUpSliderAnimation( _number, exp )
        );
        yield return new WaitForSeconds( 1.0f );

        UIObejctDeepManager.SetFunctionEtc( true );
        lUI.SetCancelCanvas( true );
        lUI.SetExpUpCanvas( true );

        yield return null;
    }

    private void ViewExpInfo( int _exp )
    {
        lUI.levelUpCenterInfo.gameObject.SetActive( true );
        lUI.levelUpCenterInfo.text = Xml.GetXmlString( Xml.UIElement.Exp ) + " " + _exp.ToString() + " " + Xml.GetXmlString( Xml.UIElement.Up );
        lUI.levelUpCenterInfo.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
    }

    private IEnumerator IEViewExpInfoFadeOut()
    {
        yield return new WaitForSeconds( 1.0f );

        // Alpha drops by 0.05 per frame from 1, so the text fades in roughly twenty frames before
        // it is hidden.
        while ( lUI.levelUpCenterInfo.color.a >= 0 )
        {
            lUI.levelUpCenterInfo.color -= new Color( 0.0f, 0.0f, 0.0f, 0.05f );
            yield return null;
        }

        lUI.levelUpCenterInfo.gameObject.SetActive( false );
    }
    
    private IEnumerator IEFadeOutAnimation()
    {
        // Ends only when the overlay is opaque and the charging clip plus half a second has
        // elapsed. At 0.02 per frame, reaching full opacity alone takes about fifty frames.
        float timeOut = chargingClip.length + 0.5f;
        float time    = 0;

        fadeImage.color = new Color( fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0 );
        // The overlay blocks input while it is visible; IEFadeInAnimation releases it.
        fadeImage.raycastTarget = true;
        Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 0.02f);

        while (true)
        {
            fadeImage.color += fadeColor;

            if ( fadeImage.color.a >= 1.0f && time >= timeOut )
                yield break;
            
            yield return null;
            time += Time.deltaTime;
        }
    }

    private IEnumerator IEFadeInAnimation()
    {
        fadeImage.color = new Color( fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1.0f );

        // At 0.08 per frame the overlay clears in about thirteen frames.
        Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 0.08f);
        while (true)
        {
            fadeImage.color -= fadeColor;

            if ( fadeImage.color.a <= 0.0f)
            {
                fadeImage.raycastTarget = false;
                yield break;
            }

            yield return null;
        }
    }

    public void PlayLevelUpAnimation()
    {
        // Stopping first keeps at most one pulse coroutine running when level-ups come in quick
        // succession.
        StopLevelUpAnimation();
        levelUpTextTrans.gameObject.SetActive( true );
        anim = StartCoroutine( IELevelUpTextAnimation() );
    }

    public void StopLevelUpAnimation()
    {
        levelUpTextTrans.gameObject.SetActive( false );
        if ( anim != null )
        {
            StopCoroutine( anim );
        }
    }

    private IEnumerator IELevelUpTextAnimation()
    {
        // Grows or shrinks x and y by 0.005 per frame and reverses direction once x leaves the
        // range 0.94 to 1.06. It runs until StopLevelUpAnimation stops it.
        Vector3  scale     = new Vector3( 0.005f, 0.005f );

        while ( true )
        {
            levelUpTextTrans.localScale += scale;

            if ( levelUpTextTrans.localScale.x > 1.06f || levelUpTextTrans.localScale.x < 0.94f )
                scale *= -1.0f;

            yield return null;
        }
    }

    private void PlayPartciles(int _exp)
    {
        ParticleSystem.MainModule m = sprayParticle.main;
        
        // Exp 1 tints all three systems blue and exp 2 tints them yellow; any other value keeps
        // their last color.
        switch( _exp )
        {
            case 1:
                Color blue = new Color32( 150, 188, 255, 255 );
                m.startColor = blue;

                m = lightParticle.main;
                m.startColor = blue;

                m = floorParticle.main;
                m.startColor = blue;
            break;

            case 2:
                Color yellow = new Color32( 255, 255, 150, 255 );
                m.startColor = yellow;

                m = lightParticle.main;
                m.startColor = yellow;

                m = floorParticle.main;
                m.startColor = yellow;
            break;
        }

        sprayParticle.gameObject.SetActive( true );
        lightParticle.gameObject.SetActive( true );
        floorParticle.gameObject.SetActive( true );

        sprayParticle.Play();
        lightParticle.Play();
        floorParticle.Play();
    }

    private void StopParticles()
    {
        sprayParticle.Stop();
        lightParticle.Stop();
        floorParticle.Stop();
    }
}

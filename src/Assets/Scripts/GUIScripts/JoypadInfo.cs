/*
 * Holds on-screen joypad layout settings (knob, fire and jump button positions, button sizes,
 * sensibility, invert flag) and stores them through the SecureSaveFile base. Defaults are derived
 * per device in SetDefaultValue, which turns physical sizes into pixels using GetDpi. checkfile
 * writes those defaults only when no saved profile exists. Save and Load then write or read the
 * same ten integer keys.
 */
using UnityEngine;
using System.IO;

public class JoypadInfo: SecureSaveFile
{
	/// <summary>
	/// File name under Application.persistentDataPath, used both by checkfile's existence test and
	/// by BeginSave/BeginLoad.
	/// </summary>
	public string ProfileName="joypad";
    public int yknob;
    public int xknob;
    public int yfire;
    public int xfire;
    public int yjump;
    public int xjump;
    public int sizeknob;
    public int sizebutton;
    public int sensibility;
    public int invertbuttons;
    
    


    public JoypadInfo()
    { }
    
    /// <summary>
    /// Uses Screen.dpi unless overridden: fixed values for listed iOS models, or a value derived
    /// from the resolution on Android.
    /// </summary>
    public float GetDpi()
    {
        float dpi = Screen.dpi;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (SystemInfo.deviceModel == "iPad5,1" || SystemInfo.deviceModel=="iPad5,2")
				dpi=324;
			else if (SystemInfo.deviceModel == "iPhone8,1")
				dpi=326;
			else if (SystemInfo.deviceModel == "iPhone8,2")
				dpi=401;
			else if (SystemInfo.deviceModel == "iPod7,1")
				dpi=326;
			else if (SystemInfo.deviceModel == "iPad6,8")
				dpi=264;				
		}
		else if (Application.platform==RuntimePlatform.Android)
		{
			// Example: 1920x1080 gives a diagonal of about 2202.9 pixels; with ScreenSizeAndroid
			// 50 the divisor is 5, so dpi is about 440.6.
			float diagonalInPixel=Mathf.Sqrt((Screen.currentResolution.width*Screen.currentResolution.width)+(Screen.currentResolution.height*Screen.currentResolution.height));
			dpi=diagonalInPixel/(GUIResizer.ScreenSizeAndroid*0.1f);
		}
       
        return dpi;
    }
    
    
    public void SetDefaultValue()
    {
		// Sizes and offsets here are multiplied by dpi below to become pixels; the values set here
		// are kept for other iOS devices, for Android when ScreenSizeAndroid is above 72, and for
		// other platforms.
		float sizeButtonJump=0.925f;
       	float sizeButtonFire=0.925f;
        float SensibilityCoeff=0.2f;
        float ButtonJumpXPostCenter=1.461f;
        float ButtonJumpYPostCenter=0.787f;
        float ButtonFireXPostCenter=0.759f;
        float ButtonFireYPostCenter=1.519f;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (SystemInfo.deviceModel.ToLower().IndexOf("iphone")!=-1 || SystemInfo.deviceModel.ToLower().IndexOf("ipod")!=-1)
			{
				if (SystemInfo.deviceModel =="iPhone8,2" || SystemInfo.deviceModel=="iPhone7,1" ) // 6 plus 
				{
					sizeButtonJump=0.523f;
					sizeButtonFire=0.523f;
					SensibilityCoeff=0.2f;
					ButtonJumpXPostCenter=0.944f;
					ButtonJumpYPostCenter=0.468f;
					ButtonFireXPostCenter=0.37f;
					ButtonFireYPostCenter=0.866f;
				}
				else //6->4s
				{
					sizeButtonJump=0.433f;
					sizeButtonFire=0.433f;
					SensibilityCoeff=0.2f;
					ButtonJumpXPostCenter=0.897f;
					ButtonJumpYPostCenter=0.311f;
					ButtonFireXPostCenter=0.342f;
					ButtonFireYPostCenter=0.645f;
				}
			}
		}
		else if (Application.platform==RuntimePlatform.Android )
		{
			// Android presets are chosen by GUIResizer.ScreenSizeAndroid: 57 to 72 inclusive uses
			// the larger set, below 57 the smaller one.
			if (GUIResizer.ScreenSizeAndroid<=72 && GUIResizer.ScreenSizeAndroid>=57)
			{
                sizeButtonJump = 0.523f;
                sizeButtonFire = 0.523f;
                SensibilityCoeff = 0.2f;
                ButtonJumpXPostCenter = 0.944f;
                ButtonJumpYPostCenter = 0.468f;
                ButtonFireXPostCenter = 0.37f;
                ButtonFireYPostCenter = 0.866f;
			}
			else if (GUIResizer.ScreenSizeAndroid<57)
			{
                sizeButtonJump = 0.433f;
                sizeButtonFire = 0.433f;
                SensibilityCoeff = 0.2f;
                ButtonJumpXPostCenter = 0.897f;
                ButtonJumpYPostCenter = 0.311f;
                ButtonFireXPostCenter = 0.342f;
                ButtonFireYPostCenter = 0.645f;
			}
		}
		float dpi=GetDpi();
		float wDpi=Screen.currentResolution.width/dpi;
		float hDpi=Screen.currentResolution.height/dpi;
        sizeknob=(int)(sizeButtonJump*dpi);
        sizebutton=(int)(sizeButtonFire*dpi);
        // The knob is placed by fixed screen fractions, not by dpi.
        yknob=-(int)(Screen.height*0.1f);
        xknob=-(int)(Screen.width*0.25f);
        // Half the screen width in dpi units minus the offset, scaled back by dpi. Example: width
        // 1920 at dpi 400 gives 4.8, half is 2.4, minus 1.461 is 0.939, so xjump is 375.
        xjump=(int)(((wDpi*0.5f)-ButtonJumpXPostCenter)*dpi);
        yjump=-(int)(((hDpi*0.5f)-ButtonJumpYPostCenter)*dpi);
        xfire=(int)(((wDpi*0.5f)-ButtonFireXPostCenter)*dpi);
        yfire=-(int)(((hDpi*0.5f)-ButtonFireYPostCenter)*dpi);
        // Sensibility scales with the jump button's pixel size.
        sensibility = (int) (sizeButtonJump*dpi*SensibilityCoeff);
        invertbuttons = 0;
    }
    
    
    
    public void checkfile()
    {
    	// Defaults are computed and saved only when no profile file exists; an existing file is
    	// left unchanged.
    	if(!File.Exists(Application.persistentDataPath + "/"+ProfileName))
		{

			SetDefaultValue();
			Save();		
		}
    }

    
    public void Save()
    {
		// Key names must match those read in Load, and all writes sit between BeginSave and
		// EndSave.
		BeginSave(ProfileName);
		SaveInt("xknob",this.xknob);
		SaveInt("yknob",this.yknob);
		SaveInt("xfire",this.xfire);
		SaveInt("yfire",this.yfire);
		SaveInt("xjump",this.xjump);
		SaveInt("yjump",this.yjump);
		SaveInt("sizeknob",this.sizeknob);
		SaveInt("sizebutton",this.sizebutton);
		SaveInt("sensibility",this.sensibility);
		SaveInt("invertbuttons",this.invertbuttons);			
		EndSave();
    }

    public void Load()
    {      
		BeginLoad(ProfileName);
		this.xknob=LoadInt("xknob");
		this.yknob=LoadInt("yknob");
		this.xfire=LoadInt("xfire");
		this.yfire=LoadInt("yfire");
		this.xjump=LoadInt("xjump");
		this.yjump=LoadInt("yjump");
		this.sizeknob=LoadInt("sizeknob");
		this.sizebutton=LoadInt("sizebutton");
		this.sensibility=LoadInt("sensibility");
		this.invertbuttons=LoadInt("invertbuttons");
		EndLoad();
    }
}

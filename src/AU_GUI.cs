using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

   [Serializable]  
   public class AU_GUI: MonoBehaviour    
   {   	
	public string folderName = string.Empty; //ADD RESOURCES FOLDER NAME IN THE INSPECTOR!!!
	public UnityScript.Lang.Array pictures = new UnityScript.Lang.Array(); //images from "folderName" folder
	int counter; //picture count from array 
	int loadingCounter; //loading picture count
	float showRate; //time when picture is showing up
	float nextRate; //time when other (next) picture will show up
	bool readyToShow = true; //readyToShow bool (is "true" when we can show another picture)
	float random; //random size texture (texture will not be static)
	float sizeFactor; //random size factor of the texture
	float locRandom; //random texture size
	float alpha = 1; //value of render transparency of our textures
	public AU_ConnectionManager cm;
	public Texture BL;
	public Texture TR;
	public bool show;
	public Texture[] loading;
	
	bool loadingEffect;

	public virtual void Start ()
	{		
		alpha = 0;		
		Object[] tempArray = Resources.LoadAll(folderName); //CHANGE RESOURCES FOLDER NAME IN THE INSPECTOR!!!		
		for ( int i = 0; i < tempArray.Length; i++ ) //Load the images and add to our array at the start
            pictures.Add(tempArray[ i ]);		
	}

	public virtual void Update ()
	{		
		// A new picture is picked only after MoveTo has finished, so each picture stays between
		// 0.3 and 0.8 seconds; the first pass uses a showRate of 0.
		if(Time.time > nextRate && readyToShow){
			nextRate = Time.time + showRate;
			counter++; //increment counter 
			showRate = UnityEngine.Random.Range(0.3f, 0.8f);
			StartCoroutine_Auto(MoveTo(showRate));
			sizeFactor = UnityEngine.Random.Range(20f, -20f); 
			loadingCounter = UnityEngine.Random.Range(0, loading.Length);
	}
		
		// Wraps the index before OnGUI reads it; an empty pictures array still leaves index 0,
		// which holds nothing.
		if(counter >= pictures.length) //if counter is greater or equal to lengh of pictures arrays lenght	
		counter = 0; //reset counter
		
		// Random.Range with int bounds leaves out the top value, so this reset only matters when
		// loading is empty, and then loading[0] throws in OnGUI.
		if(loadingCounter >= loading.Length)
		loadingCounter = 0;
		
		if(cm.loading) //if loading effect enabled (while showing list of games)
		loadingEffect = true; else loadingEffect = false;

	}
	
	/// <summary>
	/// random climbs from 0 to duration, and OnGUI multiplies it by sizeFactor (between -20 and 20)
	/// to grow or shrink the picture; at duration 0.5 and sizeFactor 10 the side changes by up to 5
	/// pixels.
	/// </summary>
	public virtual IEnumerator MoveTo (float duration){
			readyToShow = false; //set to false for calculate random move time
			random = 0;
			while (random < duration){ //while the random variable is smaller than our selected showRate variable then
			random += Time.deltaTime; //calculating random move time
			yield return 0;
			}
			readyToShow = true; //set to true for show next texture
	}
	
	public virtual IEnumerator ShowUp (){
			show = true;
			alpha = 0;
			while(alpha < 1){
			alpha += Time.deltaTime * 4;
			yield return 0;
			}		
	}
	
	public virtual IEnumerator Hide (){		
			alpha = 1;
			while(alpha > 0){
			alpha -= Time.deltaTime * 5;
			yield return 0;
			}
			show = false;
	}
	
	public virtual void OnGUI (){
		
		if(!cm.connecting)
		{
		GUI.DrawTexture(new Rect(0, Screen.height - 582, 582, 582), BL); //draw buttom left corner texture		
		GUI.DrawTexture(new Rect(Screen.width - 512, 0, 512, 512), TR); //draw upper right corner texture
		}
		
		if(loadingEffect) //if loading effect was started show loading status texture
        GUI.DrawTexture(new Rect(Screen.width - 210 - locRandom/2, Screen.height - 75 - locRandom / 2, 150 + locRandom, 50 + locRandom), loading[loadingCounter]);

        if (!cm.connecting)
        {
            GUI.color = new Color(1, 1, 1, alpha); //animation for alpha value (show up only) // responsible for transition alpha value
            // locRandom is also used by the loading picture above in the next frame, so the two
            // grow together.
            locRandom = random * sizeFactor;
            Rect rect = new Rect(Screen.width / 2 - 256 - locRandom / 2, Screen.height / 2 - 256 - locRandom / 2, 512 + locRandom, 512 + locRandom); //textures size
            GUI.DrawTexture(rect, pictures[counter] as Texture); //show fly textuer from array
        }
	}
	}

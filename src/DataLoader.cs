/*
 * Loads crafting recipes from the Resources text asset Data/CraftData across several frames
 * instead of in one step. Recipe loading starts on the eleventh Update. Ten frames after that,
 * each line gets its own recipe. At frames 50, 100 and 200 the code then allocates ingredients,
 * parses results and fills in the type and count pairs.
 */
using System;
using UnityEngine;
using CoherentNoise;
public class DataLoader : MonoBehaviour
{
	
	public CraftingRecipe[] recipes;
	private String[] strLines;
	private string[] strLine;
	int frame=0;
	int waitFrames=0;
	bool started=false;
	void Update()
	{
		if (started==false){
			waitFrames++;
			if (waitFrames>10){
				started=true;
			}
		}
		if (started){
			frame++;
		if (frame==10){
			// Each line is tab-separated: a result name followed by pairs of ingredient name and
			// count.
			TextAsset mytxtData=Resources.Load("Data/CraftData") as TextAsset;
			strLines = mytxtData.text.Split('\n');
			recipes = new CraftingRecipe[strLines.Length];
			for (int i = 0; i < recipes.Length; i++) {
				strLine = strLines[i].Split('\t');
				recipes[i] = new CraftingRecipe();
			}
		}
		else if (frame==50){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				// Integer division ignores an unpaired trailing field; a line of 5 fields gives
				// (5-1)/2 = 2 ingredients.
				recipes[i].ingredients = new CraftingIngredient[(strLine.Length-1)/2];
				for (int j = 0; j < recipes[i].ingredients.Length; j++) recipes[i].ingredients[j] = new CraftingIngredient();
			}
		}
		else if (frame==100){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				recipes[i].result=(ItemType)Enum.Parse(typeof(ItemType), strLine[0]);
			}
		}
		else if (frame==200){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				for (int j = 0; j < (strLine.Length-1)/2; j++) {
					// Pair j reads fields 2j+1 and 2j+2, so j = 1 reads fields 3 and 4.
					recipes[i].ingredients[j].type=(ItemType)Enum.Parse(typeof(ItemType), strLine[j*2+1]);
					recipes[i].ingredients[j].count=int.Parse(strLine[j*2+2]);
				}
			}
		}
		}
	}
}

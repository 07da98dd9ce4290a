using System;
using UnityEngine;
using CoherentNoise;
public class DataLoader : MonoBehaviour
{
	
	public CraftingRecipe[] recipes;
	private String[] strLines;
	private string[] strLine;
	int k=0;
	int t=0;
	bool b=false;
	void Update()
	{
		if (b==false){
			t++;
			if (t>10){
				b=true;
			}
		}
		if (b){
			k++;
		if (k==10){
			TextAsset mytxtData=Resources.Load("Data/CraftData") as TextAsset;
			strLines = mytxtData.text.Split('\n');
			recipes = new CraftingRecipe[strLines.Length];
			for (int i = 0; i < recipes.Length; i++) {
				strLine = strLines[i].Split('\t');
				recipes[i] = new CraftingRecipe();
			}
		}
		else if (k==50){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				recipes[i].ingredients = new CraftingIngredient[(strLine.Length-1)/2];
				for (int j = 0; j < recipes[i].ingredients.Length; j++) recipes[i].ingredients[j] = new CraftingIngredient();
			}
		}
		else if (k==100){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				recipes[i].result=(ItemType)Enum.Parse(typeof(ItemType), strLine[0]);
			}
		}
		else if (k==200){
			for (int i = 0; i < strLines.Length; i++) {
				strLine = strLines[i].Split('\t');
				for (int j = 0; j < (strLine.Length-1)/2; j++) {
					recipes[i].ingredients[j].type=(ItemType)Enum.Parse(typeof(ItemType), strLine[j*2+1]);
					recipes[i].ingredients[j].count=int.Parse(strLine[j*2+2]);
				}
			}
		}
		}
	}
}

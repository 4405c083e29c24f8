using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> The customize screen's description panel: a column of texts filled by the open menu. </summary>
public class CustomizeUI : MonoBehaviour
{
	public List<Text> description_texts = new List<Text>();

	public void changeTextValue( int index, string new_text )
	{
		this.description_texts[ index ].text = new_text;
	}

	/// <summary> Fills the texts in order; a null leaves a text empty. </summary>
	public void setDescriptionFields( string first, string second, string third, string fourth, string fifth, string sixth, string seventh, string eighth )
	{
		string[] fields = { first, second, third, fourth, fifth, sixth, seventh, eighth };
		for( int index = 0; index < fields.Length && index < this.description_texts.Count; index++ )
		{
			this.description_texts[ index ].text = fields[ index ] ?? string.Empty;
		}
	}
}

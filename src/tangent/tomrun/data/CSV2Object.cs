/*
 * Builds an object of type T from CSV text. The rows are first shaped into a LitJson JsonData
 * tree, and that tree's JSON text is then deserialized with JsonFx. Header cells become member
 * names and all values are passed as strings. When T is an array each non-blank data row becomes
 * one element; otherwise only the first data row is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using JsonFx.Json;

namespace tangent.tomrun.data
{
	public class CSV2Object
	{
		public CSV2Object ()
		{
		}
		
		public static T CreateObject<T>(string strCSV){
			return GetInstance<T>(strCSV);
		}
		
		private static T GetInstance<T>(string strCSV){
			return JsonFx.Json.JsonReader.Deserialize<T>(GetJson<T>(strCSV).ToJson ());
		}
		
		private static string[] Lines (string strCSV){
			List<string> lines = new List<string>();
			StringReader reader = new StringReader(strCSV);
			while(reader.Peek() >= 0){
				string line = reader.ReadLine();
				lines.Add(line);
			}
			return lines.ToArray();
		}
		
		private static string[] SplitWithDoubleQuote (string str, char ch)
		{
			// Uses the same quote-aware split as CSV2Class but with the separator as a parameter;
			// after unquoting, "a,b",c gives the cells a,b and c.
			Regex re = new Regex (string.Format ("{0}(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))", ch));
			string[] cells = re.Split (str);
			// A quoted cell keeps its text without the quotes; a doubled quote inside stands for one.
			for(int i=0; i<cells.Length; i++){
				if(cells[i].Length > 1 && cells[i].StartsWith ("\"") && cells[i].EndsWith ("\"")){
					cells[i] = cells[i].Substring (1, cells[i].Length - 2).Replace ("\"\"", "\"");
				}
			}
			return cells;
		}
		
		private static JsonData GetJson<T> ( string strCSV){
	    	JsonData json = new JsonData();
			
			string[] lines = Lines (strCSV);
			// Text with only a header line, or no lines at all, produces a JsonData with no
			// members.
			if(lines.Length > 1){
				string[] header = SplitWithDoubleQuote (lines[0], ',');
				Type t = typeof(T);
				// The target type's full name is recorded under ___i, and each array element
				// records its element type's name the same way.
				json["___i"] = t.FullName;
				if(t.IsArray){
					int count = 0;
					JsonData contents = new JsonData();
					for(int i=1; i<lines.Length; i++){
						if(string.IsNullOrEmpty(lines[i].Trim ())){
							continue;
						}
						count++;
						string[] contain = SplitWithDoubleQuote (lines[i], ',');
						JsonData content = new JsonData();
						if(t.IsArray){
							content["___i"] = t.GetElementType().FullName;
						}
						for(int j=0; j<header.Length; j++){
							string val = j < contain.Length ? contain[j] : null;
							// Empty or missing cells are left out, so those members keep their defaults.
							if(!string.IsNullOrEmpty (val)){
								content[header[j]] = val;
							}
						}
						contents.Add(content);
					}
					json["count"] = count;
					json["contents"] = contents;
				}else{
					// For a single object, any rows after the first data row are ignored.
					string[] contains = SplitWithDoubleQuote (lines[1], ',');
					for(int i=0; i<header.Length; i++){
						string val = i < contains.Length ? contains[i] : null;
						if(!string.IsNullOrEmpty (val)){
							json[header[i]] = val;				
						}
					}
				}
			}
			return json;
		}
	}
}

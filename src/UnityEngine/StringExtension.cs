/*
 * Copies each character of the string into a new array of the same length.
 */
using UnityEngine;

namespace UnityEngine {
	public static class StringExtension {
		public static char[] StringToChar(string str){
			char[] arr = new char[str.Length];
			for (int i = 0; i < arr.Length; i++) {
				arr [i] = str [i];
			}
			return arr;
		}

	}
}

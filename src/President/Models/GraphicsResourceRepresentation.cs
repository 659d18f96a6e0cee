/*
 * Parses an underscore-separated graphics resource name into prefix, category, name, variation,
 * time, state and rotation flags, then builds four derived names from those parts: left, right,
 * lower-left and lower-right. The string constructor runs Deserialize and then OnDeserialize, and
 * the derived names exist only after the second step. GetName chooses one of the four from the
 * caller's rotated and lower flags, compared against reverseRotation. The road helpers rebuild
 * names from the parsed parts, an A/B layer letter and, for GetRoadName, a four-digit connectivity
 * string.
 */
using UnityEngine;

namespace President.Models {
	// リソースを取得するためのクラス
	public class GraphicsResourceRepresentation : IObjSerializable, IObjDeserializable, IDeserializationHandler {

		public string 	prefix;         // B or V
		public string 	category;       // 建物（hs）、交通（rd）、装飾
		public string 	name;           // 4211(SDKで入力されたもの）、default（）
		public string 	variation;      // A or B
		public string 	time;           // M or N
		public string 	state;          // A or B or C or D
		public bool 	hasRotation = false;
		public bool 	reverseRotation = false;
		public bool 	isRoad = false;
		public bool 	defaultRoad = false;

		// 文字列形式に変換する
		object IObjSerializable.Serialize (SerializationContext ctx){
			// Returns one of the derived names, so it depends on OnDeserialize having filled them.
			// With reverseRotation it writes rightName, otherwise leftName.
			return reverseRotation ? rightName : leftName;
		}

		public GraphicsResourceRepresentation() {
		}

		/// <summary>
		/// The order matters because OnDeserialize formats the derived names from the fields that
		/// Deserialize fills.
		/// </summary>
		public GraphicsResourceRepresentation(string str) {
			SerializationContext ctx = new SerializationContext();
			(this as IObjDeserializable).Deserialize(ctx, str);
			(this as IDeserializationHandler).OnDeserialize();
		}

		// 文字列形式から生成する
		void IObjDeserializable.Deserialize(SerializationContext ctx, object o) {
			var str = (string)o;
			// Tokens are indexed with no length checks, so the string must have at least six
			// tokens.
			var tokens = str.Split ('_');

			prefix		= tokens[0];
			category	= tokens[1];
			if (category == "rd") {
				isRoad = true;
				int offset = 0;
				// A road with seven or more tokens carries its own name in token 2, and token 3 is
				// skipped. For example "p_rd_n_x_v_t_s" gives name n, variation v, time t and
				// state s. With six tokens, variation starts at token 3 and the name becomes
				// DEFAULT.
				if (tokens.Length > 6) {
					name 		= tokens[2];
					offset = 4;
				} else {
					offset = 3;
					name 		= "DEFAULT";
					defaultRoad = true;
				}
				variation	= tokens[offset++];
				time		= tokens[offset++];
				state		= tokens[offset++];
			} else {
				name 		= tokens[2];
				variation	= tokens[3];
				time		= tokens[4];
				state		= tokens[5];
				// 回転描画のフラグによって参照名を変更
				hasRotation = tokens.Length > 6 && !string.IsNullOrEmpty(tokens [6]);
				reverseRotation = hasRotation && tokens [6] == "R";
			}
		}

		void IDeserializationHandler.OnDeserialize() {
			// The parsed variation appears in none of the derived names. The upper names always
			// use B and the lower names always use A. Without rotation, left equals right and
			// lower-left equals lower-right.
			if(hasRotation) {
				lowerLeftName = string.Format("{0}_{1}_{2}_A_{3}_{4}_L", prefix, category, name, time, state);
				lowerRightName = string.Format("{0}_{1}_{2}_A_{3}_{4}_R", prefix, category, name, time, state);
				leftName = string.Format("{0}_{1}_{2}_B_{3}_{4}_L", prefix, category, name, time, state);
				rightName = string.Format("{0}_{1}_{2}_B_{3}_{4}_R", prefix, category, name, time, state);
			} else {
				if (isRoad) {
					if (defaultRoad) {
						// A default road leaves the name out of its derived names.
						string tempName = string.Format ("{0}_{1}_1111_B_{2}_{3}", prefix, category, time, state);
						leftName = tempName;
						rightName = tempName;
						tempName = string.Format("{0}_{1}_1111_A_{2}_{3}", prefix, category, time, state);
						lowerRightName = tempName;
						lowerLeftName = tempName;
					} else {
						string tempName = string.Format ("{0}_{1}_{2}_1111_B_{3}_{4}", prefix, category, name, time, state);
						leftName = tempName;
						rightName = tempName;
						tempName = string.Format("{0}_{1}_{2}_1111_A_{3}_{4}", prefix, category, name, time, state);
						lowerRightName = tempName;
						lowerLeftName = tempName;
					}
				} else {
					string tempName = string.Format ("{0}_{1}_{2}_B_{3}_{4}", prefix, category, name, time, state);
					leftName = tempName;
					rightName = tempName;
					tempName = string.Format("{0}_{1}_{2}_A_{3}_{4}", prefix, category, name, time, state);
					lowerRightName = tempName;
					lowerLeftName = tempName;
				}
			}
		}


		public string leftName { get; private set; }
		public string rightName { get; private set; }
		public string lowerLeftName { get; private set; }
		public string lowerRightName { get; private set; }

		/// <summary>
		/// With reverseRotation false, rotated=false and lower=false give leftName, and
		/// rotated=true gives rightName. Setting reverseRotation to true swaps the pair.
		/// </summary>
		public string GetName(bool rotated, bool lower) {
			if (lower) {
				return rotated == reverseRotation ? lowerLeftName : lowerRightName;
			} else {
				return rotated == reverseRotation ? leftName : rightName;
			}
		}

		/// <summary>
		/// Bit 1 becomes the first digit and bit 8 the last. For example, connectivity 5 gives
		/// "1010", and bits above 8 are ignored.
		/// </summary>
		private string GetConnectivityString(int connectivity) {
			return string.Format ("{0}{1}{2}{3}", 
				(connectivity & 1) > 0 	? 1 : 0,
				(connectivity & 2) > 0 	? 1 : 0,
				(connectivity & 4) > 0	? 1 : 0,
				(connectivity & 8) > 0 	? 1 : 0
			);
		}

		public string GetRoadMaterialName(bool isLower) {
			if (defaultRoad) {
				// The A/B letter is placed before time. A default road with isLower=true gives
				// "p_rd_AllSet_A_t_s".
				return string.Format("{0}_{1}_AllSet_{4}_{2}_{3}", prefix, category, time, state, isLower ? "A" : "B");
			} else {
				return string.Format("{0}_{1}_{2}_AllSet_{5}_{3}_{4}", prefix, category, name, time, state, isLower ? "A" : "B");
			}
		}

		public string GetRoadName(int connectivity, bool isLower) {
			if (defaultRoad) {
				return string.Format ("{0}_{1}_{2}_{5}_{3}_{4}",
					prefix, category, GetConnectivityString(connectivity), time, state, isLower ? "A" : "B");
			} else {
				// For a named road n, connectivity 3 and isLower=false, this gives
				// "p_rd_n_1100_B_t_s".
				return string.Format ("{0}_{1}_{2}_{3}_{6}_{4}_{5}", 
					                   prefix, category, name, GetConnectivityString(connectivity), time, state, isLower ? "A" : "B");
			}
		}
	}
}

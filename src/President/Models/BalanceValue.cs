/*
 * Holds a building's population, business and environment values with their largest value clamped
 * at zero, and turns them into relative scores through GetHappeningTrigger.
 */
using UnityEngine;
using President.Models.Defs;
using System.Linq;

namespace President.Models {
	// 建物の人口、ビジネス、環境のポイントを管理するクラスです。
	public class BalanceValue {
		public BalanceValue(float population, float business, float environment) {
			this.population = population;
			this.business = business;
			this.environment = environment;

			// Negative inputs count as 0 in the selector, so when all three are negative or zero,
			// max is 0.
			this.max = new []{population, business, environment}.MaxOrDefault(x => Mathf.Max(0, x));
		}

		/// <summary>
		/// Both divisions are done in float, so 150 / 100 gives 1.5; population is always 1 here.
		/// </summary>
		public BalanceValue(LevelDef level, int population, int increasePerSec, int environment) : this(1f, (float) increasePerSec / level.increasePerSec, (float) environment / level.environment) {
		}

		/// <summary>
		/// 人口指数を取得します。
		/// </summary>
		public float population {get; private set;}

		/// <summary>
		/// ビジネス指数を取得します。
		/// </summary>
		public float business {get; private set;}

		/// <summary>
		/// 環境指数を取得します。
		/// </summary>
		public float environment {get; private set;}

		/// <summary>
		/// 最大値を取得します。
		/// </summary>
		public float max { get; private set;}

		/// <summary>
		/// ハプニングのトリガーを取得します。
		/// </summary>
		public BalanceValue GetHappeningTrigger () {
			// A zero max would divide by zero below, so an all-zero value is returned instead.
			if (max == 0) {
				return new BalanceValue(0, 0, 0);
			}

			var population = this.population / max;
			var business = this.business / max ;
			var environment = this.environment / max;
			// Each value is normalised by max and then reduced by the mean of the other two.
			// Example: (2, 1, 1) normalises to (1, 0.5, 0.5) and gives (0.5, -0.25, -0.25).
			return new BalanceValue( population - (business + environment) * .5f, business - (population + environment) * .5f, environment - (population + business) * .5f);
		}

		public override string ToString () {
			return string.Format("p: {0}, b: {1}, e: {2}",
				population,
				business,
				environment
			);
		}

	}
}

/*
 * Describes one screening variable, as a numeric range stepped from minimum to maximum or as a
 * list of text values, along with descriptive and mapping data. Count gives its number of levels.
 * NextValue and CurrentValue share the currentValue and rollOver fields and act as an iterator
 * over those levels. NextValue advances and wraps to the first level, setting RollOver when it
 * wraps. CurrentValue returns the present level without moving and clears RollOver, and Reset
 * returns the iterator to its unstarted state.
 */
using System;
using System.Collections.Generic;
using LanveTec.ENStandard.Grid;

namespace LanveTec.CynoVel.ConditionScreeningAddins {
	internal class ExperimentData {
		private string name;
		private string realName;
		private string varType;
		private string propType;
		private bool isNumeric = false;
		private double minVal = 0;
		private double maxVal = 0;
		private double stepVal = 0;
		private string unitType;
		private string fieldName;
		private bool isMixComponent = false;
		private bool isUsed = false;
		private bool rollOver = false;
		private object currentValue = null;
		private object initialValue = null;
		private IGridProperty property;
		private Dictionary<PropertyConfiguration, Dictionary<string, string>> mappableProperties;
		private int originalRowIndex;
		private bool textCanAdd;
		private List<string> textVals = new List<string>();
		private List<string> structureList;


		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		public string RealName {
			get {
				return this.realName;
			}
			set {
				this.realName = value;
			}
		}

		public string VarType {
			get {
				return this.varType;
			}
			// Property must be assigned before this setter runs, since it reads the property's
			// type to decide IsNumeric.
			set {
				this.varType = value;

				if (this.property.Configuration.PropertyType is NumericPropertyType) {
					this.isNumeric = true;
				} else {
					this.isNumeric = false;
				}
			}
		}

		public string PropType {
			get {
				return this.propType;
			}
			set {
				this.propType = value;
			}
		}

		/// <summary>
		/// Only the VarType setter changes this flag; it is false until then, so the variable is
		/// treated as text.
		/// </summary>
		public bool IsNumeric {
			get {
				return this.isNumeric;
			}
		}

		public double MinVal {
			get {
				return this.minVal;
			}
			set {
				this.minVal = value;
			}
		}

		public double MaxVal {
			get {
				return this.maxVal;
			}
			set {
				this.maxVal = value;
			}
		}

		public double StepVal {
			get {
				return this.stepVal;
			}
			set {
				this.stepVal = value;
			}
		}

		/// <summary>
		/// A numeric variable with a zero step counts as one level; a text variable counts its text
		/// values, so an empty list gives zero.
		/// </summary>
		public int Count {
			get {
				if (this.isNumeric) {
					if (this.stepVal == 0) {
						return 1;
					}
					return Utilities.GetExperimentCounter(this.minVal, this.maxVal, this.stepVal);
				} else {
					return this.textVals.Count;
				}
			}
		}

		public string UnitType {
			get {
				return this.unitType;
			}
			set {
				this.unitType = value;
			}
		}

		public string FieldName {
			get {
				return this.fieldName;
			}
			set {
				this.fieldName = value;
			}
		}

		public bool IsMixComponent {
			get {
				return this.isMixComponent;
			}
			set {
				this.isMixComponent = value;
			}
		}

		public bool IsUsed {
			get {
				return this.isUsed;
			}
			set {
				this.isUsed = value;
			}
		}

		public List<string> TextVals {
			get {
				return this.textVals;
			}
			set {
				this.textVals = value;
			}
		}

		public bool TextCanAdd {
			get {
				return this.textCanAdd;
			}
			set {
				this.textCanAdd = value;
			}
		}

		public IGridProperty Property {
			get {
				return this.property;
			}
			set {
				this.property = value;
			}
		}

		public Dictionary<PropertyConfiguration, Dictionary<string, string>> MappableProperties {
			get {
				if (this.mappableProperties == null) {
					this.mappableProperties = new Dictionary<PropertyConfiguration, Dictionary<string, string>>();
				}
				return this.mappableProperties;
			}
			set {
				this.mappableProperties = value;
			}
		}

		public int OriginalRowIndex {
			get {
				return this.originalRowIndex;
			}
			set {
				this.originalRowIndex = value;
			}
		}

		public List<string> ChemicalStructureList {
			get {
				return this.structureList;
			}
			set {
				this.structureList = value;
			}
		}

		/// <summary>
		/// Clears only the iteration state, so the next NextValue or CurrentValue starts again from
		/// the first level.
		/// </summary>
		public void Reset() {
			this.rollOver = false;
			this.currentValue = null;
		}

		public bool RollOver {
			get {
				return this.rollOver;
			}
		}

		public object InitialValue {
			get {
				return this.initialValue;
			}
			set {
				this.initialValue = value;
			}
		}

		/// <summary>
		/// Reading has side effects: it clears RollOver and, if iteration has not started, fixes
		/// the value at the first level.
		/// </summary>
		public object CurrentValue {
			get {
				this.rollOver = false;
				if (this.isNumeric) {
					if (this.currentValue == null) {
						this.currentValue = this.minVal;
					}
					return this.currentValue;
				} else {
					if (this.currentValue == null) {
						this.currentValue = 0;
					}
					// For text variables currentValue is an index into TextVals, so at least one
					// text value is required.
					return this.textVals[Convert.ToInt32(this.currentValue)];
				}
			}
		}

		public object NextValue {
			get {
				if (this.isNumeric) {
					// The first call returns the minimum without stepping.
					if (this.currentValue == null) {
						this.currentValue = this.minVal;
					} else {
						// Rounding keeps repeated sums from drifting, e.g. 0.1 + 0.2 is
						// 0.30000000000000004 before rounding.
						int decimals = Utilities.GetMaxDecimalLength(this.stepVal, this.minVal, this.maxVal);
						double val = Math.Round((double)this.currentValue + this.stepVal, decimals);
						// With min 1, max 2 and step 0.5 the values are 1, 1.5, 2, and then 2.5
						// exceeds the maximum, so the value wraps to 1 with RollOver set. A zero
						// step wraps on every call, matching a Count of 1.
						if (val > this.maxVal || this.stepVal == 0) {
							this.rollOver = true;
							this.currentValue = this.minVal;
						} else {
							this.rollOver = false;
							this.currentValue = val;
						}
					}
					return this.currentValue;
				} else {
					// The text iterator walks the indexes 0 to Count − 1 and wraps to 0 with
					// RollOver set.
					int curVal = 0;
					if (this.currentValue == null) {
						this.currentValue = curVal;
					} else {
						curVal = (int)this.currentValue + 1;
						if (curVal > this.textVals.Count - 1) {
							this.rollOver = true;
							this.currentValue = 0;
						} else {
							this.rollOver = false;
							this.currentValue = curVal;
						}
					}
					return this.textVals[(int)this.currentValue];
				}
			}
		}
	}
}

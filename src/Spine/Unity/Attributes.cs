/*
 * Declares property attributes that tag serialized fields for Spine-specific inspector handling.
 * The abstract base carries shared lookup options, and the region attribute stores the name of an
 * atlas asset field.
 */
using System;
using UnityEngine;

namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
		public bool fallbackToTextField = false;
	}

	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}

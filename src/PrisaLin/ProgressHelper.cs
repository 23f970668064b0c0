/*
 * Eight ascending progress fractions from 0 to 1.0 with uneven gaps, e.g. 0.1 from step 1 to 2 but
 * 0.2 from step 3 to 4; as const fields, they are copied into dependent code at compile time.
 */
using UnityEngine;
using PrisaLin;

namespace PrisaLin
	{
	public static class ProgressHelper
		{
			public const float PROGRESS_0		= 0f;
			public const float PROGRESS_1		= 0.2f;
			public const float PROGRESS_2		= 0.3f;
			public const float PROGRESS_3		= 0.4f;
			public const float PROGRESS_4		= 0.6f;
			public const float PROGRESS_5		= 0.75f;
			public const float PROGRESS_6		= 0.85f;
			public const float PROGRESS_7		= 1.0f;
		}
	}

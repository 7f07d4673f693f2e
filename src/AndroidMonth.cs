/// <summary>
/// Months in calendar order with implicit values, so JANUARY is 0, DECEMBER 11.
/// </summary>
public enum AndroidMonth {
		JANUARY,
		FEBRUARY,
		MARCH,
		APRIL,
		MAY,
		JUNE,
		JULY,
		AUGUST,
		SEPTEMBER,
		OCTOBER,
		NOVEMBER,
		DECEMBER
}

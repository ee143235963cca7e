/*
 * Declares read-only per-player statistics: session, purchase and churn figures as floats and day
 * and count figures as ints.
 */
namespace Com.Google.Android.Gms.Games.Stats {


public interface PlayerStats {
	float getAverageSessionLength();
	float getChurnProbability();
	int getDaysSinceLastPlayed();
	int getNumberOfPurchases();
	int getNumberOfSessions();
	float getSessionPercentile();
	float getSpendPercentile();
	float getSpendProbability();}

}

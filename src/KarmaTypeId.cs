// Karma types 1..5 belong to the ocean table, 6..10 to the jungle one (cTableCurrentKarmas).
public enum KarmaTypeId
{
	dozer = 3
}

/*
 * Declares one DataInitialization hook for implementing types to supply.
 */
using UnityEngine;

public interface LoadDataInterface
{
	void DataInitialization();
}

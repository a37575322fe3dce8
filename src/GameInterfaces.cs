/*
 * Contracts for changing matched symbols in place with a supplied random generator, and for
 * loading a machine as a coroutine.
 */
using System.Collections;

public interface IExtraSymbolCalculator {
	void Calculate(ref int[] matchedSymbols, System.Random generator);
}

public interface IMachineLoader {
	IEnumerator LoadMachine(MachineType machine);
}

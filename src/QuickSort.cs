/*
 * Sorts an int array ascending in place with recursive quicksort. Separar partitions around the
 * first element and returns the index where that pivot ends.
 */
using UnityEngine;

internal static class QuickSort
{
    public static void Ordenar(int[] vetor)
    {
        Ordenar(vetor, 0, vetor.Length - 1);
    }

    private static void Ordenar(int[] vetor, int inicio, int fim)
    {
        if (inicio < fim)
        {
            int posicaoPivo = Separar(vetor, inicio, fim);
            Ordenar(vetor, inicio, posicaoPivo - 1);
            Ordenar(vetor, posicaoPivo + 1, fim);
        }
    }

    private static int Separar(int[] vetor, int inicio, int fim)
    {
        int pivo = vetor[inicio];
        int i = inicio + 1, f = fim;
        while (i <= f)
        {
            if (vetor[i] <= pivo) i++;
            else if (pivo < vetor[f]) f--;
            else
            {
                int troca = vetor[i];
                vetor[i] = vetor[f];
                vetor[f] = troca;
                i++;
                f--;
            }
        }

        // f stops on the last element not above the pivot, so swapping it with inicio leaves
        // smaller-or-equal values left of the pivot and larger ones to its right.
        vetor[inicio] = vetor[f];
        vetor[f] = pivo;
        return f;
    }
}

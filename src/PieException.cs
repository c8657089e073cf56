/*
 * Exception type that carries only a message, handed to the base Exception.
 */
using System;

public class PieException : Exception {
    public PieException(string message) : base(message) {
    } 
}

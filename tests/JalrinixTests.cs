/*
 * Checks the JALRINIX UI helpers by their results alone: string case conversion, number extraction
 * and truncation, e-mail and phone checks, reading a property by name through reflection, and a
 * relay command with and without a parameter and predicate.
 */
using System;
using JALRINIX.UI.Extension;
using JALRINIX.UI.Generic;
using Xunit;

namespace XPanel.Tests
{
    public class JalrinixTests
    {
        [Fact]
        public void String_extensions_convert_case_and_pick_out_parts()
        {
            // Spaces and hyphens both break words, so "hello world-x" splits into hello, world and
            // x. The first word stays lower case and each later word is capitalised.
            Assert.Equal("helloWorldX", "hello world-x".ToCamelCase());
            // "HELLO" comes out as "Hello", so the rest of each word is lowered, not just its
            // first letter raised.
            Assert.Equal("HelloWorldX", "HELLO world-x".ToPascalCase());
            Assert.Equal("Hello World", "hELLO wORLD".ToTitleCase());
            Assert.Equal("12", "a1-b2".ExtractNumbers());
            // Three characters are kept and "..." is appended only when the string is longer than
            // the limit. At exactly the limit the string comes back unchanged.
            Assert.Equal("abc...", "abcdef".Truncate(3));
            Assert.Equal("abc", "abc".Truncate(3));
            Assert.Null(((string)null).ToCamelCase());
        }

        [Fact]
        public void String_checks_accept_only_well_formed_addresses_and_numbers()
        {
            Assert.True("someone@example.org".IsValidEmail());
            Assert.False("someone@example".IsValidEmail());
            Assert.False("".IsValidEmail());
            Assert.True("13912345678".IsValidPhoneNumber());
            // This differs from the accepted number only in its second digit, so the check looks
            // at more than the length and whether every character is a digit.
            Assert.False("12912345678".IsValidPhoneNumber());
            Assert.True(" ".IsNullOrWhiteSpace());
        }

        [Fact]
        public void ReflectionHelper_reads_a_property_or_gives_null()
        {
            Assert.Equal(3, ReflectionHelper.GetPropertyValue("abc", "Length"));
            // An unknown property name gives null instead of an exception, while a null target
            // throws.
            Assert.Null(ReflectionHelper.GetPropertyValue("abc", "Missing"));
            Assert.Throws<ArgumentNullException>(() => ReflectionHelper.GetPropertyValue(null, "Length"));
        }

        [Fact]
        public void RelayCommand_runs_with_or_without_a_parameter_and_asks_its_predicate()
        {
            object seen = null;
            var withParameter = new RelayCommand(p => seen = p, p => p is int);
            Assert.True(withParameter.CanExecute(1));
            Assert.False(withParameter.CanExecute("x"));
            withParameter.Execute(5);
            Assert.Equal(5, seen);

            var runs = 0;
            // With the parameterless overload, CanExecute is true even for null and the argument
            // passed to Execute is dropped.
            var plain = new RelayCommand(() => runs++);
            Assert.True(plain.CanExecute(null));
            plain.Execute("ignored");
            Assert.Equal(1, runs);
        }
    }
}

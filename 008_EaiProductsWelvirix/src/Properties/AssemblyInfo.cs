// The program's company and product names: the code picks its data folders by the company (Norvane\Direct,
// Norvane\generic Application) and finds its App Paths key by the product (<product>.exe).
using System.Reflection;

[assembly: AssemblyCompany("Norvane")]
[assembly: AssemblyProduct("Eai.Products.Welvirix")]

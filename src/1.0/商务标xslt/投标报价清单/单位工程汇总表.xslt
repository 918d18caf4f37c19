<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/*">
    <html>
      <head>
        <title>单位工程汇总表</title>
      </head>
      <body>
        <h2>单位工程汇总表</h2>
        <p><xsl:value-of select="//单项工程名称"/>　<xsl:value-of select="//单位工程名称"/></p>
        <p>金额：<xsl:value-of select="sum(//清单项目/@合价)"/></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
